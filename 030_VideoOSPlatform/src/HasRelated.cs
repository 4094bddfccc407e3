namespace VideoOS.Platform
{
    /// <summary>
    /// Indicates whether an item has related items.
    /// </summary>
    public enum HasRelated
    {
        /// <summary>The item has related items.</summary>
        Yes,
        /// <summary>The item has no related items.</summary>
        No,
        /// <summary>It is not known whether the item has related items.</summary>
        Maybe,
    }
}
