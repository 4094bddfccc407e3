namespace VideoOS.Platform
{
    /// <summary>
    /// Indicates whether an item has children.
    /// </summary>
    public enum HasChildren
    {
        /// <summary>The item has children.</summary>
        Yes,
        /// <summary>The item has no children.</summary>
        No,
        /// <summary>It is not known whether the item has children.</summary>
        Maybe,
    }
}
