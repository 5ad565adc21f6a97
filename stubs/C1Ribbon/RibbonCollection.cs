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
        private readonly List<T> mList = new List<T>();
        private readonly Action mChanged;

        internal RibbonCollection(Action changed)
        {
            mChanged = changed;
        }

        public int Count => mList.Count;

        public T this[int index] => mList[index];

        public void Add(T item)
        {
            mList.Add(item);
            mChanged();
        }

        public void Clear()
        {
            mList.Clear();
            mChanged();
        }

        public IEnumerator<T> GetEnumerator() => mList.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => mList.GetEnumerator();
    }
}
