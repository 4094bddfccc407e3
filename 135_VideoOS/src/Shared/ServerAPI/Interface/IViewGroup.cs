namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Describes a View Group.  This consists of basic information about the group,
    /// in addition to configuration data.
    /// </summary>
    public interface IViewGroup
    {
        /// <summary>
        /// Identifies basic information about a group.
        /// </summary>
        IViewGroupInfo ViewGroupInfo { get; set; }

        /// <summary>
        /// Provides the configuration data of this group.
        /// </summary>
        IViewGroupData ViewGroupData { get; set; }
    }
}
