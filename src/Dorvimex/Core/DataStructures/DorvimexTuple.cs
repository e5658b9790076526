/*
 * Defines generic pairs, triples and quadruples whose equality and hash code come from their
 * items, so two separately made instances with equal items find the same dictionary entry. Each
 * item is a public field tagged for protobuf-net, and each type keeps a parameterless constructor.
 * Equals compares item by item with EqualityComparer<T>.Default, and GetHashCode folds the item
 * hashes in the same order with the factor 31.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Dorvimex.Core.DataStructures
{
    /// <summary>
    /// A pair of values, equal to another pair with equal values (usable as a dictionary key).
    /// </summary>
    [ProtoContract]
    public class DorvimexTuple<T1, T2>
    {
        /// <summary>
        /// The ProtoMember numbers identify the fields in serialized data; renumbering them would
        /// misread data already written.
        /// </summary>
        [ProtoMember(1)]
        public T1 item1;
        [ProtoMember(2)]
        public T2 item2;

        /// <summary>
        /// Lets protobuf-net make an instance before filling its members from data.
        /// </summary>
        public DorvimexTuple()
        {
        }

        public DorvimexTuple(T1 item1, T2 item2)
        {
            this.item1 = item1;
            this.item2 = item2;
        }

        public override bool Equals(object obj)
        {
            // The 'as' cast yields null for null and for objects that are not this tuple type,
            // which then count as unequal.
            DorvimexTuple<T1, T2> other = obj as DorvimexTuple<T1, T2>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(item1, other.item1)
                && EqualityComparer<T2>.Default.Equals(item2, other.item2);
        }

        public override int GetHashCode()
        {
            // unchecked makes the multiply-and-add wrap on overflow even where arithmetic is
            // checked. For ints (1, 2), whose hash is their value: 17*31+1 = 528, then 528*31+2 =
            // 16370.
            unchecked
            {
                int hash = 17;
                // A null item hashes as 0 through EqualityComparer<T>.Default. Because the fields
                // are public and mutable, changing an item while the tuple is a dictionary key
                // changes this hash, and the entry is no longer found.
                hash = hash * 31 + EqualityComparer<T1>.Default.GetHashCode(item1);
                hash = hash * 31 + EqualityComparer<T2>.Default.GetHashCode(item2);
                return hash;
            }
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", item1, item2);
        }
    }

    /// <summary>
    /// Three values, equal to another triple with equal values (usable as a dictionary key).
    /// </summary>
    [ProtoContract]
    public class DorvimexTuple<T1, T2, T3>
    {
        [ProtoMember(1)]
        public T1 item1;
        [ProtoMember(2)]
        public T2 item2;
        [ProtoMember(3)]
        public T3 item3;

        public DorvimexTuple()
        {
        }

        public override bool Equals(object obj)
        {
            DorvimexTuple<T1, T2, T3> other = obj as DorvimexTuple<T1, T2, T3>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(item1, other.item1)
                && EqualityComparer<T2>.Default.Equals(item2, other.item2)
                && EqualityComparer<T3>.Default.Equals(item3, other.item3);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The same fold with a third step, so order matters: (1, 2, 3) gives 16370*31+3 =
                // 507473, while (3, 2, 1) gives 509393.
                int hash = 17;
                hash = hash * 31 + EqualityComparer<T1>.Default.GetHashCode(item1);
                hash = hash * 31 + EqualityComparer<T2>.Default.GetHashCode(item2);
                hash = hash * 31 + EqualityComparer<T3>.Default.GetHashCode(item3);
                return hash;
            }
        }

        public override string ToString()
        {
            return string.Format("({0}, {1}, {2})", item1, item2, item3);
        }
    }

    /// <summary>
    /// Four values, equal to another quadruple with equal values (usable as a dictionary key).
    /// </summary>
    [ProtoContract]
    public class DorvimexTuple<T1, T2, T3, T4>
    {
        [ProtoMember(1)]
        public T1 item1;
        [ProtoMember(2)]
        public T2 item2;
        [ProtoMember(3)]
        public T3 item3;
        [ProtoMember(4)]
        public T4 item4;

        public DorvimexTuple()
        {
        }

        public DorvimexTuple(T1 item1, T2 item2, T3 item3, T4 item4)
        {
            this.item1 = item1;
            this.item2 = item2;
            this.item3 = item3;
            this.item4 = item4;
        }

        public override bool Equals(object obj)
        {
            DorvimexTuple<T1, T2, T3, T4> other = obj as DorvimexTuple<T1, T2, T3, T4>;
            return other != null
                && EqualityComparer<T1>.Default.Equals(item1, other.item1)
                && EqualityComparer<T2>.Default.Equals(item2, other.item2)
                && EqualityComparer<T3>.Default.Equals(item3, other.item3)
                && EqualityComparer<T4>.Default.Equals(item4, other.item4);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + EqualityComparer<T1>.Default.GetHashCode(item1);
                hash = hash * 31 + EqualityComparer<T2>.Default.GetHashCode(item2);
                hash = hash * 31 + EqualityComparer<T3>.Default.GetHashCode(item3);
                hash = hash * 31 + EqualityComparer<T4>.Default.GetHashCode(item4);
                return hash;
            }
        }

        public override string ToString()
        {
            // Items are formatted with their own ToString, and a null item prints as nothing, as
            // in "(1, , 3, 4)".
            return string.Format("({0}, {1}, {2}, {3})", item1, item2, item3, item4);
        }
    }
}
