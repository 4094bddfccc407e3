using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents the FailoverRecorderFolder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FailoverRecorderFolder : IConfigurationItem
    {

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.FailoverRecorderFolder
        /// </summary>
        public FailoverRecorderFolder(ServerId serverId, ConfigurationItem failoverRecorderFolder) : base(serverId, failoverRecorderFolder)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.FailoverRecorderFolder
        /// </summary>
        public FailoverRecorderFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.FailoverRecorderFolder
        /// </summary>
        public FailoverRecorderFolder(FQID fqid) : base(fqid)
        {
        }

        // Children collection
        /// <summary>
        /// Collection Property of FailoverRecorder objects.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<FailoverRecorder> FailoverRecorders
        {
			// A new list is built from the server's children on every read, so adding to or
			// removing from the returned collection sends nothing to the server. Matching on
			// ItemType is exact and case-sensitive. With no match the list is empty, and each read
			// creates new FailoverRecorder objects.
			get
			{
				// Call to the Wrapper helper class to get all children of a specific type, in this case an array of elements
				ConfigurationItem[] children = Wrapper.Children();
				// Create a new list for the objects that should be children of this item
				List<FailoverRecorder> list = new List<FailoverRecorder>();
				// Loop through all the elements found
				foreach (ConfigurationItem item in children)
				{
					// To make sure we filter out other possible children types, we check ItemType
					if (item.ItemType != "FailoverRecorder")
						continue;

					// Create a new typed object of the element, and add to the list.
					list.Add(new FailoverRecorder(ServerId, item));
				}
				// Return the list
                return list;
			}
        }

    }   // end of Class
}   // end of namespace
