/*
 * Keeps items in a list laid out as an implicit binary tree, where the entry at index i has
 * children at 2i+1 and 2i+2 and no child sorts before its parent. Add appends an entry stamped
 * with a rising sequence number and sifts it up, and ExtractDominating moves the last entry to the
 * root and sifts it down. Both sifts compare through Less, which asks the comparer first and falls
 * back on the stamp, so items the comparer finds equal leave in the order they were added.
 */
using System.Collections.Generic;

namespace Dorvimex.Core.DataStructures
{
    /// <summary>
    /// A binary min-heap ordered by the given comparer. Items the comparer finds equal come out in
    /// the order they were added.
    /// </summary>
    public class MinHeap<T>
    {
        /// <summary>
        /// Pairs an item with its insertion stamp, the tie-breaker used by Less.
        /// </summary>
        private struct Entry
        {
            public T item;
            public long order;
        }

        private readonly IComparer<T> m_comparer;
        private readonly List<Entry> m_items = new List<Entry>();
        /// <summary>
        /// Next stamp to hand out; Clear resets it only together with emptying the list, so stamps
        /// stay unique among the items held.
        /// </summary>
        private long m_nextOrder = 0;

        public MinHeap(IComparer<T> comparer)
        {
            m_comparer = comparer != null ? comparer : Comparer<T>.Default;
        }

        /// <summary>
        /// Number of items in the heap.
        /// </summary>
        public int Count
        {
            get
            {
                return m_items.Count;
            }
        }

        public void Add(T item)
        {
            Entry entry = new Entry();
            entry.item = item;
            entry.order = m_nextOrder++;
            m_items.Add(entry);
            SiftUp(m_items.Count - 1);
        }

        public void Clear()
        {
            m_items.Clear();
            m_nextOrder = 0;
        }

        /// <summary>
        /// The smallest item, left in the heap; default (null) when the heap is empty.
        /// </summary>
        public T GetMin()
        {
            if (m_items.Count == 0)
            {
                return default(T);
            }
            return m_items[0].item;
        }

        /// <summary>
        /// Removes and returns the smallest item; default (null) when the heap is empty.
        /// </summary>
        public T ExtractDominating()
        {
            if (m_items.Count == 0)
            {
                return default(T);
            }

            T min = m_items[0].item;
            int last = m_items.Count - 1;
            // The last entry overwrites the root and the last slot is dropped; with one item both
            // are index 0, so the list ends empty and the sift below is skipped.
            m_items[0] = m_items[last];
            m_items.RemoveAt(last);
            if (m_items.Count > 0)
            {
                SiftDown(0);
            }
            return min;
        }

        private bool Less(int a, int b)
        {
            Entry ea = m_items[a];
            Entry eb = m_items[b];
            int cmp = m_comparer.Compare(ea.item, eb.item);
            if (cmp != 0)
            {
                return cmp < 0;
            }
            // When the comparer returns 0, the lower stamp (the earlier Add) counts as smaller,
            // e.g. stamps 3 and 7 put 3 first.
            return ea.order < eb.order;
        }

        private void Swap(int a, int b)
        {
            Entry tmp = m_items[a];
            m_items[a] = m_items[b];
            m_items[b] = tmp;
        }

        private void SiftUp(int index)
        {
            while (index > 0)
            {
                // Integer division gives one parent for both children, e.g. index 5 or 6 leads to
                // parent 2.
                int parent = (index - 1) / 2;
                if (!Less(index, parent))
                {
                    break;
                }
                Swap(index, parent);
                index = parent;
            }
        }

        private void SiftDown(int index)
        {
            int count = m_items.Count;
            while (true)
            {
                int left = index * 2 + 1;
                int right = left + 1;
                // Picks the smallest of the node and its up to two children, e.g. node 1 checks 3
                // and 4; the loop stops once the node is already smallest or has no child inside
                // count.
                int smallest = index;
                if (left < count && Less(left, smallest))
                {
                    smallest = left;
                }
                if (right < count && Less(right, smallest))
                {
                    smallest = right;
                }
                if (smallest == index)
                {
                    break;
                }
                Swap(index, smallest);
                index = smallest;
            }
        }
    }
}
