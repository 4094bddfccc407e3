namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// This enum has no access modifier, so it is internal to this assembly. Its members run from
    /// showing the least detail to showing everything.
    /// </summary>
    enum AdvancedInfoType
    {
        /// <summary>
        /// Show message only
        /// </summary>
        Message,

        /// <summary>
        /// Show data
        /// </summary>
        Data,

        /// <summary>
        /// Show stack trace
        /// </summary>
        StackTrace,

        /// <summary>
        /// Show all
        /// </summary>
        All,
    }
}
