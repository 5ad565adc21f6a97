// A small stand-in for the C1.Win.C1Ribbon ribbon library, written for this program.
// A list of tabs, groups or items that tells its owner about every change, so the owner can
// rebuild what is on screen at once.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.C1Ribbon
{
    public sealed class RibbonCollection<T> : IEnumerable<T>
    {
        private readonly List<T> list = new List<T>();
        private readonly Action changed;

        internal RibbonCollection(Action changed)
        {
            this.changed = changed;
        }

        public int Count => list.Count;

        public T this[int index] => list[index];

        public void Add(T item)
        {
            list.Add(item);
            changed();
        }

        public void Clear()
        {
            list.Clear();
            changed();
        }

        public IEnumerator<T> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}
