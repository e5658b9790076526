/*
 * Holds a list of strings as a protobuf contract, serialized as field 10.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Dorvimex.Core.Data
{
    [ProtoContract]
    public class StringList
    {
        [ProtoMember(10)]
        public List<string> List = new List<string>();
    }
}
