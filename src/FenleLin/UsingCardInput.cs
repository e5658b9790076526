/*
 * Describes how one card or skill is played: caster, card, target slot and player, two extra
 * integers, and any random values the effect uses. It is sent with protobuf by member number and
 * can also be written to and read from a colon-separated record string. Copy duplicates the target
 * slot and the random-value list so the copy can be changed alone.
 */
using Dorvimex.Game.Utilities;
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;
namespace FenleLin
{
    [ProtoContract]
    public class UsingCardInput
    {
        [ProtoMember(10)]
        public int casterIndex;
        [ProtoMember(12)]
        public bool isFromDeck;
        [ProtoMember(15)]
        public int cardIndex;
        [ProtoMember(20)]
        public MapSlotCoordinate targetSlot;
        [ProtoMember(30)]
        public int targetPlayerIndex;
        [ProtoMember(40)]
        public int otherParam1;
        [ProtoMember(50)]
        public int otherParam2;

        /// <summary>
        /// Holds the random numbers an effect reads, e.g. randomValues[0] for a skill that requires
        /// one value.
        /// </summary>
        [ProtoMember(60)]
        public List<double> randomValues = new List<double>();

        public UsingCardInput() { }

        public UsingCardInput Copy()
        {
            UsingCardInput copy = (UsingCardInput)this.MemberwiseClone();
            if (targetSlot != null)
            {
                // A new coordinate is made so changing the copy's slot leaves this instance's slot
                // unchanged.
                copy.targetSlot = new MapSlotCoordinate() { x = targetSlot.x, y = targetSlot.y };
            }
            // A null list becomes an empty one in the copy.
            copy.randomValues = randomValues == null ? new List<double>() : new List<double>(randomValues);
            return copy;
        }

        public override string ToString()
        {
            string tmpX = string.Empty;
            string tmpY = string.Empty;
            if (targetSlot != null)
            {
                tmpX = targetSlot.x.ToString();
                tmpY = targetSlot.y.ToString();
            }

            string tmpStrs = string.Empty;
            if (!randomValues.IsDefaultOrEmpty())
            {
                for (int i = 0; i < randomValues.Count; i++)
                {
                    tmpStrs += randomValues[i] + ",";
                }
            }
            // Meant for logs only: the doubles use the current culture and the list keeps a
            // trailing comma, so this text is not parsed back.
            string str = string.Format("[ [UsingCardInput] ] Caster={0},isFromDeck={1} ,CardIndex={2}, Slot=({3}, {4}), targetPlayerIndex={5}, params={6},{7}, random={8}", casterIndex, isFromDeck, cardIndex, tmpX, tmpY, targetPlayerIndex, otherParam1, otherParam2, tmpStrs);
            return str;
        }

        public string ToRecordString()
        {

            string tmpStrs = string.Empty;
            if (!randomValues.IsDefaultOrEmpty())
            {
                // Invariant culture keeps the decimal point fixed, so the values parse back the
                // same on any machine.
                tmpStrs = randomValues.Select(item => item.ToString(System.Globalization.CultureInfo.InvariantCulture)).Aggregate((a, b) => a + "," + b);
            }

            // Eight fields in a fixed order, e.g. "0:True:3:<slot>:1:0:0:0.25,0.5";
            // AbsorbReocrdString reads them back in this order.
            string str = string.Format("{0}:{1}:{2}:{3}:{4}:{5}:{6}:{7}",
                casterIndex.ToString(), isFromDeck.ToString(), cardIndex.ToString(),
                (targetSlot ?? new MapSlotCoordinate()).ToRecordString(),
                targetPlayerIndex.ToString(), otherParam1.ToString(), otherParam2.ToString(),
                tmpStrs);
            return str;
        }

        public void AbsorbReocrdString(string recordStr)
        {
            string[] strParts = recordStr.Split(new char[] { ':' });
            // The slot and random list are reset before parsing, so a failed parse can't leave old
            // values in them.
            targetSlot = new MapSlotCoordinate();
            randomValues = new List<double>();
            try
            {
                int index = 0;
                casterIndex = int.Parse(strParts[index++]);
                isFromDeck = bool.Parse(strParts[index++]);
                cardIndex = int.Parse(strParts[index++]);
                targetSlot.AbsorbReocrdString(strParts[index++]);
                targetPlayerIndex = int.Parse(strParts[index++]);
                otherParam1 = int.Parse(strParts[index++]);
                otherParam2 = int.Parse(strParts[index++]);
                // An empty last field means the record had no random values.
                if (strParts[index] != string.Empty)
                {
                    string[] strParts2 = strParts[index].Split(new char[] { ',' });
                    for (int i = 0; i < strParts2.Length; i++)
                        randomValues.Add(double.Parse(strParts2[i], System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
