/*
 * Holds one map slot's position as two protobuf fields and compares it by value, so two separate
 * instances of the same (x, y) match with ==, Equals and as dictionary keys. ToRecordString and
 * AbsorbReocrdString turn it into the text "x,y" and back.
 */
using ProtoBuf;

namespace FenleLin
{
    //
    // MapSlotCoordinate - the (x, y) of one slot on the map, compared by value.
    //
    [ProtoContract]
    public class MapSlotCoordinate
    {
        private const char RECORD_SEPARATOR = ',';

        [ProtoMember(10)]
        public int x;
        [ProtoMember(20)]
        public int y;

        public MapSlotCoordinate()
        {
        }

        public override string ToString()
        {
            return string.Format("({0},{1})", this.x, this.y);
        }

        // the record string is a part of UsingCardInput's record, so it must not hold ':'
        public string ToRecordString()
        {
            return this.x.ToString() + RECORD_SEPARATOR + this.y.ToString();
        }

        /// <summary>
        /// Parses "x,y" into this instance: "3,-2" gives x = 3 and y = -2. A part that is not a
        /// number makes int.Parse throw, and a string without a comma throws on the missing second
        /// part.
        /// </summary>
        public void AbsorbReocrdString(string recordStr)
        {
            string[] strParts = recordStr.Split(RECORD_SEPARATOR);
            this.x = int.Parse(strParts[0]);
            this.y = int.Parse(strParts[1]);
        }

        public override bool Equals(object obj)
        {
            MapSlotCoordinate other = obj as MapSlotCoordinate;
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            return this.x == other.x && this.y == other.y;
        }

        public override int GetHashCode()
        {
            // Equal coordinates give equal hashes, as Equals needs: (1, 2) gives 397 ^ 2 = 399.
            return (this.x * 397) ^ this.y;
        }

        public static bool operator ==(MapSlotCoordinate a, MapSlotCoordinate b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(MapSlotCoordinate a, MapSlotCoordinate b)
        {
            return !(a == b);
        }
    }
}
