/*
 * Wraps one deck's list of integers as a protobuf message; outside code must supply the list.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Dorvimex.Game.Data
{
    [ProtoContract]
    public class DeckData
    {
        [ProtoMember(10)]
        public List<int> singleDeck;

        private DeckData()
        {
        }

        public DeckData(List<int> singleDeck)
        {
            this.singleDeck = singleDeck;
        }
    }
}
