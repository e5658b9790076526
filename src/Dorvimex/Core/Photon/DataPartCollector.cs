/*
 * Rebuilds one string that arrives in numbered parts, possibly out of order. Insert latches the
 * first message code it sees and ignores parts carrying any other code. It learns the total part
 * count from the part flagged as last. Once every slot up to that count has arrived, it joins the
 * slots in part order into Data and sets IsFull.
 */
using System;
using System.Collections.Generic;

namespace Dorvimex.Core.Photon
{
    public class DataPartCollector
    {
        private List<string> m_dataList = new List<string>();
        private List<bool> m_dataArrived = new List<bool>();

        private int m_totalParts;
        public bool IsFull;

        public string Data;

        public static readonly byte DefaultCode = 0xFF;
        private byte m_code = DefaultCode;

        public byte Code
        {
            get
            {
                return m_code;
            }
        }

        public void Insert(byte code, string data, int part, bool isLastPart)
        {
            // 0xFF marks the code as unset, so a part sent with code 0xFF leaves the collector
            // unlatched.
            if (m_code == DefaultCode)
                m_code = code;
            else if (m_code != code)
                return;

            if (part < 0)
                return;

            // Once the total is known, indexes at or beyond it are ignored.
            if (m_totalParts != 0 && part >= m_totalParts)
                return;

            if (isLastPart)
            {
                // A last-part flag is rejected if a higher index is already stored.
                if (part + 1 < m_dataList.Count)
                    return;
                m_totalParts = part + 1;
            }

            // Slots are padded with null and a false arrival flag so that parts can land in any
            // order; a repeated part overwrites its slot.
            while ( m_dataList.Count < part + 1)
            {
                m_dataList.Add(null);
                m_dataArrived.Add(false);
            }

            m_dataList[part] = data;
            m_dataArrived[part] = true;

            // Example: part 2 flagged as last sets the total to 3 and pads slots 0 and 1; after
            // parts 0 and 1 arrive, Data becomes part0 + part1 + part2.
            if (m_totalParts != 0 && m_dataList.Count == m_totalParts)
            {
                IsFull = true;
                for (int i = 0; i < m_dataList.Count && IsFull; ++i)
                {
                    if (!m_dataArrived[i])
                        IsFull = false;
                }

                if( IsFull )
                {
                    Data = null;

                    for( int i = 0; i < m_dataList.Count; ++i )
                    {
                        Data = Data + m_dataList[i];
                    }
                    m_dataList.Clear();
                }
            }
        }

    }

}
