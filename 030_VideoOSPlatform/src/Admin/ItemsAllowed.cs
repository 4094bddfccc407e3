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
        /// <summary>One item of each type is allowed (the event server's access control nodes, 026, use it).</summary>
        OneType = 3,
        /// <summary>One item below each parent item (value the administration add-in, 080, tests for).</summary>
        Limited_To_One_Per_Parent = 4,
    }
}
