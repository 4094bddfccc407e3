using System;

namespace VideoOS.Platform.SDK.Interface
{
    /// <summary>
    /// View group information such as name
    /// </summary>
    public interface IViewGroupInfo
    {
        /// <summary>
        /// Id of the view group
        /// </summary>
        System.Guid Id { get; set; }
        /// <summary>
        /// Name of view group
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Normal
        /// </summary>
        ViewGroupType ViewGroupType { get; set; }
        /// <summary>
        /// Cannot be edited when true
        /// </summary>
        bool ReadOnly { get; set; }
        /// <summary>
        /// Last modified time
        /// </summary>
        DateTime LastModifiedTime { get; set; }
        /// <summary>
        /// Last modified user
        /// </summary>
        string LastModifiedUser { get; set; }

    }
}
