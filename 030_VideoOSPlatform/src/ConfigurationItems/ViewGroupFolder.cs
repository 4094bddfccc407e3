using System;
using System.Collections.Generic;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents the Configuration ViewGroup folder object
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class ViewGroupFolder : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewGroupFolder" /> class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="viewGroupFolder">The configuration item.</param>
        public ViewGroupFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem viewGroupFolder) : base(serverId, viewGroupFolder) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewGroupFolder" /> class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path">The unique path for this item in the configuration.</param>
        public ViewGroupFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewGroupFolder" /> class.
        /// </summary>
        /// <param name="fqid"></param>
        public ViewGroupFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewGroupFolder" /> class.
        /// Uses the Management Server of the master site.
        /// </summary>
        public ViewGroupFolder()
            : base(EnvironmentManager.Instance.MasterSite.ServerId, "/ViewGroupFolder")
        {
        }

        /// <summary>
        /// Child ViewGroups
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ViewGroup> ViewGroups
        {
            get
            {
                // A fresh list is built on every read, so adding to or removing from the returned
                // collection does not change the configuration.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] wrappers = Wrapper.Children();
                List<ViewGroup> viewGroups = new List<ViewGroup>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem member in wrappers)
                {
                    // Children of other types in this folder are skipped.
                    if (member.ItemType == "ViewGroup")
                        viewGroups.Add(new ViewGroup(ServerId, member));
                }
                return viewGroups;
            }
        }

        /// <summary>
        /// Defined a new ViewGroup in the Configuration.
        /// </summary>
        /// <param name="name">The name of the group.</param>
        /// <param name="description">The description.</param>
        /// <param name="viewGroupDataXml">The view group layout data.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddViewGroup(string name, string description, string viewGroupDataXml)
        {
            try
            {
                // The first ExecuteMethod only creates the parameter wrapper. The method runs on
                // the second ExecuteMethod, after all properties are set.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("AddViewGroup", null);
                wrapper.SetProperty("Name", name);
                wrapper.SetProperty("Description", description);
                // Name, description and layout data are sent as given; a null value is passed
                // through to SetProperty unchanged.
                wrapper.SetProperty("ViewGroupDataXml", viewGroupDataXml);
                return new ServerTask(wrapper.ExecuteMethod("AddViewGroup", null));
            }
            catch (ArgumentException e)
            {
                // Failures surface as a logged message and a null return, not an exception, so
                // callers must check for null.
                EnvironmentManager.Instance.Log(false, "ViewGroupFolder", "Unable to call method 'AddViewGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Defined a new ViewGroup in the Configuration.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddViewGroupServerTask AddViewGroup()
        {
            try
            {
                // The task is returned without being executed; the caller fills in Name,
                // Description and ViewGroupDataXml before running it.
                return new AddViewGroupServerTask(Wrapper.ExecuteMethod("AddViewGroup", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ViewGroupFolder", "Unable to call method 'AddViewGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Remove a ViewGroup from Configuration
        /// </summary>
        /// <param name="removeMembers">Specify if Views should also be removed.</param>
        /// <param name="itemSelection">If given, only delete the list of items, otherwise delete the selected item.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveViewGroup(bool removeMembers, string itemSelection)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RemoveViewGroup", null);
                // The boolean is sent as "True" or "False" through bool.ToString().
                wrapper.SetProperty("RemoveMembers", removeMembers.ToString());
                // A null or empty itemSelection leaves the choice of item to the server, per the
                // parameter description.
                wrapper.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(wrapper.ExecuteMethod("RemoveViewGroup", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ViewGroupFolder", "Unable to call method 'RemoveViewGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Remove a ViewGroup from Configuration
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveViewGroupServerTask RemoveViewGroup()
        {
            try
            {
                // The task is returned without being executed; RemoveMembers and ItemSelection are
                // left for the caller to set.
                return new RemoveViewGroupServerTask(Wrapper.ExecuteMethod("RemoveViewGroup", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ViewGroupFolder", "Unable to call method 'RemoveViewGroup':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Defined a new ViewGroup in the Configuration.
        /// </summary>
        /// <param name="name">The name of the group.</param>
        /// <param name="description">The description.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddViewGroup(string name, string description)
        {
            try
            {
                // This is the same as the three-argument overload but leaves ViewGroupDataXml
                // unset, so the server decides the layout.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("AddViewGroup", null);
                wrapper.SetProperty("Name", name);
                wrapper.SetProperty("Description", description);
                return new ServerTask(wrapper.ExecuteMethod("AddViewGroup", null));
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "ViewGroupFolder", "Unable to call method 'AddViewGroup':" + e.Message);
            }
            return null;
        }
    }
}
