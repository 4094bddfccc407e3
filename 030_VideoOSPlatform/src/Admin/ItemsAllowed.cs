namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// How many items may be created below a node.
    /// </summary>
    public enum ItemsAllowed
    {
        /// <summary>No items are allowed.</summary>
        None,
        /// <summary>One item is allowed.</summary>
        One,
        /// <summary>Many items are allowed.</summary>
        Many,
        Single = One,
    }
}
