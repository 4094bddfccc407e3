namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Type of view group
    /// </summary>
    public enum ViewGroupType
    {
        /// <summary>
        /// Normal view goup
        /// </summary>
        Normal = 0
    }

}
