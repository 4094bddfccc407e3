namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    /// <summary>
    /// Model item for the combo box displaying all the available grid-sizes.
    /// </summary>
    public struct GridSizeItem
    {
        /// <summary>
        /// Initializes a new instance of the GridSizeItem struct.
        /// </summary>
        public GridSizeItem(string displayName, short size)
        {
            _displayName = displayName;
            _size = size;
        }

        private readonly string _displayName;
        public string DisplayName => _displayName;

        private readonly short _size;
        public short Size => _size;

        /// <summary>
        /// Basic override.
        /// </summary>
        public override int GetHashCode()
        {
            return _size.GetHashCode();
        }

        /// <summary>
        /// Basic override.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A boxed value of any other type, or null, is never equal.
            if (!(obj is GridSizeItem))
                return false;
            return (((GridSizeItem) obj)._size.Equals(_size));
        }

        /// <inheritdoc/>
        public static bool operator ==(GridSizeItem obj1, GridSizeItem obj2)
        {
            return obj1.Equals(obj2);
        }

        /// <inheritdoc/>
        public static bool operator !=(GridSizeItem obj1, GridSizeItem obj2)
        {
            return !obj1.Equals(obj2);
        }
    }
}
