/*
 * Orders buffered actions by integer key in a min-heap and keeps at most one pending action per
 * key. Add ignores a tuple whose key is already queued, and ExtractDominating frees the key again.
 * For example, adding (5, a) then (5, b) queues only a; after a is extracted, a new key-5 action
 * can be added.
 */
using System;
using System.Collections.Generic;

using Dorvimex.Core.DataStructures;

public class BufferCommandComparer : IComparer<Tuple<int, Action>> {
    public int Compare(Tuple<int, Action> x, Tuple<int, Action> y) {
        if (x.Item1 == y.Item1) {
            return -1; //同時執行一定是依時間插入而定，因為插入的時候已經先完成buff計算方式了
        }
        return x.Item1.CompareTo(y.Item1);
    }
}

public class CustomMinHeap {
    HashSet<int> hashSet;
    MinHeap<Tuple<int, Action>> heap;

    public CustomMinHeap() {
        hashSet = new HashSet<int>();
        heap = new MinHeap<Tuple<int, Action>>(new BufferCommandComparer());
    }

    public void Clear() {
        hashSet.Clear();
        heap.Clear();
    }

    public void Add(Tuple<int, Action> newAction) {
        if (!hashSet.Contains(newAction.Item1)) {
            hashSet.Add(newAction.Item1);
            heap.Add(newAction);
        }
    }

    public Tuple<int, Action> ExtractDominating() {
        Tuple<int, Action> result = heap.ExtractDominating();
        if (result != null)
            hashSet.Remove(result.Item1);
        return result;
    }
}
