/*
 * Wraps a List<T> so that every member locks on that list, which lets sinks be added, removed and
 * counted from any thread.
 */
using System.Collections;
using System.Collections.Generic;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    /// <summary>
    /// <see langword="Thread-safe" /> container; Warning: GetEnumerator() is faked!
    /// </summary>
    internal class SyncList<T> : IEnumerable<T>
    {
        private List<T> list = new List<T>();

        public int Count
        {
            get
            {
                lock (list)
                {
                    return list.Count;
                }
            }
        }

        public int Add(T item)
        {
            lock (list)
            {
                list.Add(item);
                return list.Count;
            }
        }

        public int Remove(T item)
        {
            lock (list)
            {
                // Returns the count after the change. Duplicates are allowed, and Remove deletes
                // only the first equal item; it still returns the count when nothing matched.
                list.Remove(item);
                return list.Count;
            }
        }

        public void Clear()
        {
            lock (list)
            {
                list.Clear();
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (list)
            {
                // Copies the list under the lock and enumerates the copy, so callers iterate
                // without holding the lock and do not see later changes.
                return new List<T>(list).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
