using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Contains basic information on a View Group: Name, Size, Type, ID, and ReadOnly.
    /// </summary>
    /// <remarks>
    /// Object instance returned by IConfigurationServerCommand.ManageViewGroups
    /// </remarks>
    public interface IViewGroupInfo
    {
        /// <summary>
        /// Gets ID of the view group
        /// </summary>
        /// <value>
        /// GUID value
        /// </value>
        Guid Id { get; set; }

        /// <summary>
        /// Gets the name of the view group
        /// </summary>
        /// <value>
        /// string value (allowed to hold null and empty values)
        /// </value>
        string Name { get; set; }

        /// <summary>
        /// Gets ViewGroupType - what type is this group instance.
        /// </summary>
        VideoOS.Shared.ServerAPI.BusinessData.ViewGroupType ViewGroupType { get; set; }

        /// <summary>
        /// Gets ReadOnly flag - is this group based on a plugin, and hence cannot be deleted by the user.
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// Gets LastModifiedTime - the time instance of fetching this data.
        /// </summary>
        DateTime LastModifiedTime { get; set; }

        /// <summary>
        /// Gets LastModifiedUser - the user name of the user currently locking this group, or null if the group is unlocked.
        /// </summary>
        string LastModifiedUser { get; set; }
    }
}
