/*
 * Bounded list that keeps only the most recent Size items. Adding to a full buffer drops the
 * oldest item, so index 0 is always the oldest item still held.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuakeDetector.Model {
    public class LimitedFifo<T> {
        private List<T> _items;

        public int Size { get; private set; }

        public LimitedFifo(int maxSize) {
            Size = maxSize;
            _items = new List<T>();
        }

        public void Add(T item) {
            // With Size 3 holding [a,b,c], Add(d) removes a and leaves [b,c,d]. RemoveAt(0) shifts
            // every element down, so each add to a full buffer takes time proportional to Size.
            // With Size 0 the first Add throws, because RemoveAt(0) runs on an empty list.
            if (_items.Count >= Size) {
                _items.RemoveAt(0);
            }
            _items.Add(item);
        }

        public T this[int index] {
            get {
                // Only the upper bound is checked here. A negative index passes this test and
                // reaches the List indexer, which throws ArgumentOutOfRangeException instead.
                if (index < _items.Count) {
                    return _items[index];
                }
                else {
                    throw new IndexOutOfRangeException();
                }
            }
            set {
                if (index < _items.Count) {
                    _items[index] = value;
                }
                else {
                    throw new IndexOutOfRangeException();
                }
            }
        }

        public int Count {
            get {
                return _items.Count;
            }
        }

        public bool IsEmpty {
            get { return _items.Count == 0; }
        }

    }
}
