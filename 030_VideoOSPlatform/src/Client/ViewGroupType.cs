namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Only one member exists, so Normal is also the default value (0) of any unset field of this
    /// type.
    /// </summary>
    public enum ViewGroupType
    {
        /// <summary>Non-configuration user defined viewgroup in the Smart Client.</summary>
        Normal,
    }
}
