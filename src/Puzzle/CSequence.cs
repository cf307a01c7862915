namespace Norvelix.Puzzle
{
    /// <summary>
    /// Items expected in order; a wrong item starts the order over.
    /// </summary>
    public class CSequence<T>
    {
        private T[] m_items;
        private int m_next;

        public CSequence(T[] items)
        {
            m_items = items;
        }

        /// <summary>
        /// Consumes the next expected item when it matches; otherwise starts over and is false.
        /// </summary>
        public bool IsMatchPeek(T item)
        {
            if (m_next < m_items.Length && Equals(m_items[m_next], item)) {
                m_next++;
                return true;
            }
            m_next = 0;
            return false;
        }

        /// <summary>
        /// How many items are still expected.
        /// </summary>
        public int Count()
        {
            return m_items.Length - m_next;
        }
    }
}
