using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents an AnalyticsEventFolder Configuration Item Folder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AnalyticsEventFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of an AnalyticsEventFolder Configuration Item Folder
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="analyticsEventFolder"></param>
        public AnalyticsEventFolder(ServerId serverId, ConfigurationItem analyticsEventFolder) : base(serverId, analyticsEventFolder)
        { }
        /// <summary>
        /// Creates an instance of an AnalyticsEventFolder Configuration Item Folder.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path">Path to the ConfigurationItem</param>
        public AnalyticsEventFolder(ServerId serverId, string path)
            : base(serverId, path)
        { }
        /// <summary>
        /// Creates an instance of an AnalyticsEventFolder Configuration Item Folder.
        /// </summary>
        /// <param name="fqid">The FQID object representing this AnalyticsEventFolder Configuration Item Folder</param>
        public AnalyticsEventFolder(FQID fqid)
            : base(fqid)
        { }

        /// <summary>
        /// Creates an instance of an AnalyticsEventFolder Configuration Item Folder.
        /// </summary>
        /// <remarks>
        /// Contains Configuration Items for  AnalyticsEvent
        /// show Folders for Server setup  and Managementclient
        /// allow Find / Filter
        /// allows New Configuration Items
        /// </remarks>
        public AnalyticsEventFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/AnalyticsEventFolder")
        { }

        /// <summary>
        /// The Analytics Events
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<AnalyticsEvent> AnalyticsEvents
        {
            get
            {
                // The children are fetched again on every access and not cached.
                ConfigurationItem[] children = Wrapper.Children();

                List<AnalyticsEvent> retList = new List<AnalyticsEvent>();
                foreach (ConfigurationItem item in children)
                {
                    // Only children whose ItemType is exactly "AnalyticsEvent" are wrapped; any
                    // others are skipped.
                    if (item.ItemType == "AnalyticsEvent")
                    {
                        retList.Add(new AnalyticsEvent(ServerId, item));
                    }
                }
                // A fresh list on each read; changing it does not affect the server.
                return retList;
            }
        }
        
        /// <summary>
        /// Call Method AddAnalyticsEvent
        /// </summary>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <returns>
        /// A ServerTask object used for multiple inheritance
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddAnalyticsEvent(string name, string description)
        {
            try
            {
                // The first call gets the input form, the second call on that form sends it.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper inputWrapper = Wrapper.ExecuteMethod("AddAnalyticsEvent");
                inputWrapper.SetProperty("Name", name);
                inputWrapper.SetProperty("Description", description);

                // Name and description must be set before this call, because this is when the
                // request is sent.
                return new ServerTask(inputWrapper.ExecuteMethod("AddAnalyticsEvent"));
            }
            catch (System.ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "AnalyticsEventFolder", "Unable to call method 'AddAnalyticsEvent':" + ex.Message);
            }
            // Null means a logged ArgumentException; any other exception is not caught here.
            return null;
        }
        /// <summary>
        /// Call Method AddAnalyticsEvent
        /// </summary>
        /// <returns>A AddAnalyticsEventServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddAnalyticsEventServerTask AddAnalyticsEvent()
        {
            try
            {
                // Returns the unsent form as a typed task for the caller to fill in.
                return new AddAnalyticsEventServerTask(Wrapper.ExecuteMethod("AddAnalyticsEvent"));
            }
            catch (System.ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "AnalyticsEventFolder", "Unable to call method 'AddAnalyticsEvent':" + ex.Message);
            }
            return null;
        }
        /// <summary>
        /// Call Method RemoveAnalyticsEvent
        /// </summary>
        /// <param name="itemSelection"></param>
        /// <returns>
        /// A ServerTask object used for multiple inheritance
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveAnalyticsEvent(string itemSelection)
        {
            try
            {
                // Gets the form, sets the selection, then sends it.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper inputWrapper = Wrapper.ExecuteMethod("RemoveAnalyticsEvent");
                inputWrapper.SetProperty("ItemSelection", itemSelection);

                return new ServerTask(inputWrapper.ExecuteMethod("RemoveAnalyticsEvent"));
            }
            catch (System.ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "AnalyticsEventFolder", "Unable to call method 'RemoveAnalyticsEvent':" + ex.Message);
            }
            // Null is returned after logging a caught ArgumentException.
            return null;
        }
        /// <summary>
        /// Call Method RemoveAnalyticsEvent
        /// </summary>
        /// <returns>A RemoveAnalyticsEventServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveAnalyticsEventServerTask RemoveAnalyticsEvent()
        {
            try
            {
                // Returns the unsent form as a typed task for the caller to fill in.
                return new RemoveAnalyticsEventServerTask(Wrapper.ExecuteMethod("RemoveAnalyticsEvent"));
            }
            catch (System.ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "AnalyticsEventFolder", "Unable to call method 'RemoveAnalyticsEvent':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Call Method AddAnalyticsEvent
        /// </summary>
        /// <param name="name"></param>
        /// <returns>
        /// A ServerTask object used for multiple inheritance
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddAnalyticsEvent(string name)
        {
            // Sends an empty description, not null, so the Description property is always set.
            return AddAnalyticsEvent(name, "");
        }
    }
}
