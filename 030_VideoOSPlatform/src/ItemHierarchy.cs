namespace VideoOS.Platform
{
    /// <summary>
    /// Which item hierarchy to use.
    /// </summary>
    public enum ItemHierarchy
    {
        /// <summary>The user defined hierarchy.</summary>
        UserDefined,
        /// <summary>The system defined hierarchy.</summary>
        SystemDefined,
        /// <summary>Both hierarchies.</summary>
        Both,
    }
}
