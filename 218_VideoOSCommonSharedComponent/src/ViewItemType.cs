namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Describe the various types view item can have
    /// </summary>
    public enum ViewItemType
    {
        /// <summary>
        /// Element is not known by the platform
        /// </summary>
        Unknown,
        /// <summary>
        /// Displays information about camera
        /// </summary>
        Camera,
        /// <summary>
        /// Displays an empty area
        /// </summary>
        Empty,
        /// <summary>
        /// No add-on item (the administration add-in's configuration report, 080, leaves such items out)
        /// </summary>
        Other
    }
}
