using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an EvidenceLockProfileFolder configuration item in the system.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class EvidenceLockProfileFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates proxy object EvidenceLockProfileFolder.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="evidenceLockProfileFolder">The contents of the item.</param>
        public EvidenceLockProfileFolder(ServerId serverId, ConfigurationItem evidenceLockProfileFolder): base(serverId, evidenceLockProfileFolder)
        {}

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="ServerId"/> with its configuration item path.
        /// </summary>
        /// <param name="serverId">The server the item belong to.</param>
        /// <param name="path">The path of the item to be found.</param>
        public EvidenceLockProfileFolder(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructor that locates a configuration item on a <see cref="FQID"/> containing server and the path of this item.
        /// </summary>
        /// <param name="fqid">A full item path. Containing Server, FolderType and the path to the item.</param>
        public EvidenceLockProfileFolder(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// If you create a new EvidenceLockProfileFolder object, you need to tell which server it should be added to and the path of the EvidenceLockProfileFolder to be found or created.
        /// </summary>
        public EvidenceLockProfileFolder()
            : base(EnvironmentManager.Instance.MasterSite.ServerId, "/EvidenceLockProfileFolder")
        {}

        #region Methods
        /// <summary>
        /// Gets child items
        /// </summary>
        /// <value>The EvidenceLockProfiles</value>
        public ICollection<EvidenceLockProfile> EvidenceLockProfiles
        {
            get
            {
                // Children of any other item type are skipped, so the result only holds
                // EvidenceLockProfile items and is empty when none exist.
                ConfigurationItem[] children = Wrapper.Children();
                List<EvidenceLockProfile> childObjects = new List<EvidenceLockProfile>();
                foreach (ConfigurationItem childItem in children)
                {
                    if (childItem.ItemType == "EvidenceLockProfile")
                    {
                        childObjects.Add(new EvidenceLockProfile(this.ServerId, childItem));
                    }
                }
                // A new list is built on every read, so changes to the returned collection do not
                // add or remove anything on the server.
                return childObjects;
            }
        }

        /// <summary>
        /// This method adds a new EvidenceLockProfile to the system.
        /// </summary>
        /// <param name="name">The name of the new EvidenceLockProfile to be added.</param>
        /// <param name="retentionTimeOptions">The retentionTimeOptions property of the new EvidenceLockProfile.</param>
        /// <returns>Server task object</returns>
        public ServerTask AddEvidenceLockProfile(string name, System.Collections.ObjectModel.Collection<string> retentionTimeOptions)
        {
            try
            {
                // The first call returns a task wrapper whose inputs are filled in below; the
                // second call on that wrapper runs the add with those inputs.
                Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = this.Wrapper.ExecuteMethod("AddEvidenceLockProfile", null);
                wrapper.SetProperty("Name", name);
                wrapper.SetProperty("RetentionTimeOptions", retentionTimeOptions);
                Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("AddEvidenceLockProfile", null);
                return new ServerTask(result);
            }
            catch (System.ArgumentException e)
            {
                // Only argument errors are caught and logged here; the method then returns null,
                // so callers must check for null before using the task.
                EnvironmentManager.Instance.Log(false, "EvidenceLockProfileFolder", "Unable to call method 'AddEvidenceLockProfile':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// This method adds a new EvidenceLockProfile to the system.
        /// </summary>
        /// <returns>AddEvidenceLockProfileServerTask object</returns>
        public AddEvidenceLockProfileServerTask AddEvidenceLockProfile()
        {
            try
            {
                // This returns the task unexecuted so the caller can set its properties and then
                // call Execute.
                Proxy.ConfigApi.ConfigurationApiItemWrapper result = this.Wrapper.ExecuteMethod("AddEvidenceLockProfile", null);
                return new AddEvidenceLockProfileServerTask(result);
            }
            catch (System.ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "EvidenceLockProfileFolder", "Unable to call method 'AddEvidenceLockProfile':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// This method removes a EvidenceLockProfile from the system.
        /// </summary>
        /// <param name="itemSelection">The EvidenceLockProfile to delete.  Must be the full path of the EvidenceLockProfile to be deleted.</param>
        /// <returns>Server task object</returns>
        public ServerTask RemoveEvidenceLockProfile(string itemSelection)
        {
            try
            {
                // Same two-step pattern as the add: get the task wrapper, set ItemSelection, then
                // execute it.
                Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = this.Wrapper.ExecuteMethod("RemoveEvidenceLockProfile", null);
                wrapper.SetProperty("ItemSelection", itemSelection);
                Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("RemoveEvidenceLockProfile", null);
                return new ServerTask(result);
            }
            catch (System.ArgumentException e)
            {
                // Returns null after logging, as with the add methods.
                EnvironmentManager.Instance.Log(false, "EvidenceLockProfileFolder", "Unable to call method 'RemoveEvidenceLockProfile':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// This method removes a EvidenceLockProfile from the system.
        /// </summary>
        /// <returns>RemoveEvidenceLockProfileServerTask object</returns>
        public RemoveEvidenceLockProfileServerTask RemoveEvidenceLockProfile()
        {
            try
            {
                Proxy.ConfigApi.ConfigurationApiItemWrapper result = this.Wrapper.ExecuteMethod("RemoveEvidenceLockProfile", null);
                return new RemoveEvidenceLockProfileServerTask(result);
            }
            catch (System.ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "EvidenceLockProfileFolder", "Unable to call method 'RemoveEvidenceLockProfile':" + e.Message);
            }
            return null;
        }
        #endregion
    }
}
