using VideoOS.ConfigurationApi.ClientService;
using System.Collections.Generic;
using System;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// An LayoutFolder is a configuration item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LayoutFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the LayoutFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="layoutFolder">Wrapped configuration item</param>
        public LayoutFolder(ServerId serverId, ConfigurationItem layoutFolder) : base(serverId, layoutFolder) { }

        /// <summary>
        /// Creates an instance of the LayoutFolder class
        /// </summary>
        /// <param name="serverId">The ServerId where the configuration item resides</param>
        /// <param name="path">The path to the configuration item on the originating server</param>
        public LayoutFolder(ServerId serverId, string path) : base(serverId, path) { }

        /// <summary>
        /// Creates an instance of the LayoutFolder class
        /// </summary>
        /// <param name="fqid">The Full Qualified ID object defining this item</param>
        public LayoutFolder(FQID fqid) : base(fqid) { }

        #region Child Item Lists
        /// <summary>
        /// Gets all instances of type Layout as a list.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<Layout> Layouts
        {
            get
            {
                // Only children of type "Layout" are kept; a fresh list is built on every read and
                // is empty when nothing matches.
                ConfigurationItem[] subItems = Wrapper.Children();
                List<Layout> list = new List<Layout>();
                foreach (ConfigurationItem subItem in subItems)
                {
                    if (subItem.ItemType == "Layout")
                        list.Add(new Layout(ServerId, subItem));
                }
                return list;
            }
        }
        #endregion Child Item Lists

        #region Method Invoke

        /// <summary>
        /// Execute the method 'AddLayout'.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddLayout(string name, string description, string definitionXml)
        {
            try
            {
                // The first call gets the parameter item and the second runs it once all three
                // values are set.
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod(
                    "AddLayout",
                    null);
                parameters.SetProperty("Name", name);
                parameters.SetProperty("Description", description);
                // The XML string is passed on unchecked; the client does not validate it.
                parameters.SetProperty("DefinitionXml", definitionXml);
                ConfigurationApiItemWrapper response = parameters.ExecuteMethod("AddLayout", null);
                return new ServerTask(response);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                    false,
                    "LayoutFolder",
                    "Unable to call method 'AddLayout':" + ex.Message);
            }
            // Null signals a logged ArgumentException.
            return null;
        }

        /// <summary>
        /// Execute the method 'AddLayout' that uses AddLayoutServerTask
        /// to keep the AddLayoutServerTask as a reference.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddLayoutServerTask AddLayout()
        {
            try
            {
                // The caller fills in Name, Description and DefinitionXml on the returned task.
                return new AddLayoutServerTask(Wrapper.ExecuteMethod(
                "AddLayout",
                null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                        false,
                        "LayoutFolder",
                        "Unable to call method 'AddLayout':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Execute the method 'RemoveLayout'.
        /// </summary>
        /// <param name="itemSelection">Key to retrieve values from the invoke method.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveLayout(string itemSelection)
        {
            try
            {
                // Same two-step call: set ItemSelection between getting the parameters and
                // executing.
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod(
                    "RemoveLayout",
                    null);
                parameters.SetProperty("ItemSelection", itemSelection);
                ConfigurationApiItemWrapper response = parameters.ExecuteMethod("RemoveLayout", null);
                return new ServerTask(response);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                    false,
                    "LayoutFolder",
                    "Unable to call method 'RemoveLayout':" + ex.Message);
            }
            // Null only after a logged ArgumentException.
            return null;
        }

        /// <summary>
        /// Execute the method 'RemoveLayout' that uses RemoveLayoutServerTask
        /// to keep the RemoveLayoutServerTask as a reference.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveLayoutServerTask RemoveLayout()
        {
            try
            {
                // The returned task carries unset parameters for the caller to complete.
                return new RemoveLayoutServerTask(Wrapper.ExecuteMethod(
                "RemoveLayout",
                null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(
                        false,
                        "LayoutFolder",
                        "Unable to call method 'RemoveLayout':" + ex.Message);
            }
            return null;
        }
        #endregion Method Invoke
    }
}
