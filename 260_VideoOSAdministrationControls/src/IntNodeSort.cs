namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Node with an int key, for sorting.
    /// </summary>
    public class IntNodeSort
    {
        private int sortKey;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntNodeSort"/> class.
        /// </summary>
        /// <param name="sortKey"></param>
        public IntNodeSort(int sortKey)
        {
            // The key is fixed once the node is built; there is no setter.
            this.sortKey = sortKey;
        }

        /// <summary>
        /// Gets the sortKey
        /// </summary>
        public int SortKey
        {
            get { return sortKey; }
        }
    }
}
