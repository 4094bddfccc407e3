using System;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents the GenericEventFolder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GenericEventFolder : IConfigurationItem
    {

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEventFolder
        /// </summary>
        public GenericEventFolder(ServerId serverId, ConfigurationItem genericEventFolder) : base(serverId, genericEventFolder)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEventFolder
        /// </summary>
        public GenericEventFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEventFolder
        /// </summary>
        public GenericEventFolder(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEventFolder
        /// </summary>
        public GenericEventFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId,
			"/GenericEventFolder")
        {
        }
        // Children collection
        /// <summary>
        /// Collection Property of GenericEvent objects.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<GenericEvent> GenericEvents
        {
			// The children are read afresh on each access, and only those whose ItemType is
			// exactly "GenericEvent" are kept. An empty result means there are no such children.
			get
			{
				// Call to the Wrapper helper class to get all children of a specific type, in this case an array of elements
				ConfigurationItem[] children = Wrapper.Children();
				// Create a new list for the objects that should be children of this item
				List<GenericEvent> list = new List<GenericEvent>();
				// Loop through all the elements found
				foreach (ConfigurationItem item in children)
				{
					// To make sure we filter out other possible children types, we check ItemType
					if (item.ItemType != "GenericEvent")
						continue;

					// Create a new typed object of the element, and add to the list.
					list.Add(new GenericEvent(ServerId, item));
				}
				// Return the list
                return list;
			}
        }
        // Method list
        /// <summary>
        /// Method -- AddGenericEvent: -
        /// </summary>
        /// <param name="name">Parameter -- Name. Type: Text</param>
        /// <param name="dataSource">Parameter -- DataSource. Type: ConfigurationItem</param>
        /// <param name="expression">Parameter -- Expression. Type: Text</param>
        /// <param name="expressionType">Parameter -- ExpressionType. Type: Enum</param>
        /// <param name="priority">Parameter -- Priority. Type: Int</param>
        /// <returns>New ServerTask object of type: Add (Method param)</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddGenericEvent(string name, string dataSource, string expression, string expressionType, int priority)
        {
            // Only ArgumentException is caught, and it becomes a logged null return. Other
            // exceptions propagate.
            try
            {
				// This call returns a wrapper for the method's parameters. All of them must be set
				// before the ExecuteMethod call on that wrapper below, which submits them.
				ConfigurationApiItemWrapper paramWrapper = Wrapper.ExecuteMethod("AddGenericEvent");
		
				paramWrapper.SetProperty("Name", name);
				// The data source reference is passed as a plain string.
				// GenericEvent.DataSourceValues lists the candidates.
				paramWrapper.SetProperty("DataSource", dataSource);
				paramWrapper.SetProperty("Expression", expression);
				// The value is passed without checking. Valid strings come from
				// GenericEvent.ExpressionTypeValues.
				paramWrapper.SetProperty("ExpressionType", expressionType);
				// The invariant culture keeps the text the same in any client culture, so priority
				// -1 is always written as "-1".
				paramWrapper.SetProperty("Priority", priority.ToString(CultureInfo.InvariantCulture));
				return new ServerTask(paramWrapper.ExecuteMethod("AddGenericEvent"));
			}
            catch (ArgumentException ae)
            {
                // After logging, control falls through to return null.
                EnvironmentManager.Instance.Log(false, "GenericEventFolder", "Unable to call method 'AddGenericEvent':" + ae.Message);
            }
            
            return null;
        }
        /// <summary>
        /// Method -- AddGenericEvent: -
        /// </summary>
        /// <returns>A AddGenericEventServerTask object of type: Add</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddGenericEventServerTask AddGenericEvent()
        {
            try
            {
				// Returns the typed task with no parameters set, so the caller fills them in.
				return new AddGenericEventServerTask(Wrapper.ExecuteMethod("AddGenericEvent"));
			}
            catch (ArgumentException ae)
            {
                EnvironmentManager.Instance.Log(false, "GenericEventFolder", "Unable to call method 'AddGenericEvent':" + ae.Message);
            }
            
            return null;
        }
        /// <summary>
        /// Method -- RemoveGenericEvent: -
        /// </summary>
        /// <param name="itemSelection">Parameter -- ItemSelection. Type: ConfigurationItemSelection</param>
        /// <returns>New ServerTask object of type: Remove (Method param)</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveGenericEvent(string itemSelection)
        {
            try
            {
				// This is the same two-step call as AddGenericEvent: fill this parameter wrapper,
				// then submit it through the wrapper's own ExecuteMethod.
				ConfigurationApiItemWrapper paramWrapper = Wrapper.ExecuteMethod("RemoveGenericEvent");
		
				// itemSelection is sent as given. This method does not check that it names an
				// existing event.
				paramWrapper.SetProperty("ItemSelection", itemSelection);
				return new ServerTask(paramWrapper.ExecuteMethod("RemoveGenericEvent"));
			}
            catch (ArgumentException ae)
            {
                // The failure is logged under the GenericEventFolder source. The null returned
                // below tells the caller the call failed.
                EnvironmentManager.Instance.Log(false, "GenericEventFolder", "Unable to call method 'RemoveGenericEvent':" + ae.Message);
            }
            
            return null;
        }
        /// <summary>
        /// Method -- RemoveGenericEvent: -
        /// </summary>
        /// <returns>A RemoveGenericEventServerTask object of type: Remove</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveGenericEventServerTask RemoveGenericEvent()
        {
            try
            {
				// This method sets no ItemSelection on the returned task, so the caller must
				// supply it.
				return new RemoveGenericEventServerTask(Wrapper.ExecuteMethod("RemoveGenericEvent"));
			}
            catch (ArgumentException ae)
            {
                EnvironmentManager.Instance.Log(false, "GenericEventFolder", "Unable to call method 'RemoveGenericEvent':" + ae.Message);
            }
            
            return null;
        }
    }   // end of Class
}   // end of namespace
