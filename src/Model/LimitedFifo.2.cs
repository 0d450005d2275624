namespace QuakeDetector.Model
{
    /// <summary>
    /// Fixed-size ring buffer: once full, each Add overwrites the oldest item, and the indexer
    /// counts from the oldest.
    /// </summary>
    class LimitedFifo<T>
    {
        readonly int size;
        readonly T[] items;
        /// <summary>
        /// top is 0 only before the first Add; otherwise it is the 1-based slot of the oldest item.
        /// </summary>
        int top;
        /// <summary>
        /// next is the 1-based slot of the last write, so it runs from 0 to size.
        /// </summary>
        int next;

        public LimitedFifo(int size)
        {
            this.size = size;
            this.items = new T[size];
        }

        public bool IsEmpty
        {
            get { return top == 0; }
        }

        public void Add(T item)
        {
            if (next == size)
            {
                next = 0;
            }
            next++;
            items[next - 1] = item;

            if (top == 0)
            {
                top = 1;
            }
            else if (next == top)
            {
                // After the buffer wraps, the write lands on the oldest slot, so the oldest moves
                // one on, wrapping from size back to 1.
                top = top < size ? top + 1 : 1;
            }
        }

        public int Count
        {
            get
            {
                if (top == 0)
                    return 0;

                // top stays 1 until the first wrap, so next equals the count; after that the
                // buffer is always full.
                if (top == 1)
                    return next;
                else
                    return size;
            }
        }

        public T this[int index]
        {
            get
            {
                // Index 0 maps to the oldest item. Example, size 800 and top 5: index 796 becomes
                // 800, which wraps to slot 0.
                index = index + top - 1;
                if (index >= size)
                    index -= size;
                return items[index];
            }
        }
    }
}
