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
    /// Represents the GenericEventDataSourceFolder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GenericEventDataSourceFolder : IConfigurationItem
    {

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEventDataSourceFolder
        /// </summary>
        public GenericEventDataSourceFolder(ServerId serverId, ConfigurationItem genericEventDataSourceFolder) : base(serverId, genericEventDataSourceFolder)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEventDataSourceFolder
        /// </summary>
        public GenericEventDataSourceFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEventDataSourceFolder
        /// </summary>
        public GenericEventDataSourceFolder(FQID fqid) : base(fqid)
        {
        }

        /// <summary>
        /// Creates a new instance of the object ConfigurationItems.GenericEventDataSourceFolder
        /// </summary>
        public GenericEventDataSourceFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId,
			"/GenericEventDataSourceFolder")
        {
        }
        // Children collection
        /// <summary>
        /// Collection Property of GenericEventDataSource objects.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<GenericEventDataSource> GenericEventDataSources
        {
			// The list is rebuilt from Wrapper.Children() on every read. Only children whose
			// ItemType is exactly "GenericEventDataSource" are kept, and edits to the returned
			// list are sent nowhere.
			get
			{
				// Call to the Wrapper helper class to get all children of a specific type, in this case an array of elements
				ConfigurationItem[] children = Wrapper.Children();
				// Create a new list for the objects that should be children of this item
				List<GenericEventDataSource> list = new List<GenericEventDataSource>();
				// Loop through all the elements found
				foreach (ConfigurationItem item in children)
				{
					// To make sure we filter out other possible children types, we check ItemType
					if (item.ItemType != "GenericEventDataSource")
						continue;

					// Create a new typed object of the element, and add to the list.
					list.Add(new GenericEventDataSource(ServerId, item));
				}
				// Return the list
                return list;
			}
        }
        // Method list
        /// <summary>
        /// Method -- AddGenericEventDataSource: -
        /// </summary>
        /// <param name="name">Parameter -- Name. Type: Text</param>
        /// <param name="dataSourcePort">Parameter -- DataSourcePort. Type: Int</param>
        /// <param name="dataSourceSeparator">Parameter -- DataSourceSeparator. Type: Text</param>
        /// <param name="dataSourceEncoding">Parameter -- DataSourceEncoding. Type: Int</param>
        /// <param name="dataSourceLog">Parameter -- DataSourceLog. Type: YesNo</param>
        /// <param name="dataSourceEcho">Parameter -- DataSourceEcho. Type: Enum</param>
        /// <param name="dataSourceAllowed">Parameter -- DataSourceAllowed. Type: Text</param>
        /// <param name="dataSourceAllowed6">Parameter -- DataSourceAllowed6. Type: Text</param>
        /// <param name="dataSourceProtocol">Parameter -- DataSourceProtocol. Type: Enum</param>
        /// <param name="dataSourceAddressFamily">Parameter -- DataSourceAddressFamily. Type: Enum</param>
        /// <returns>New ServerTask object of type: Add (Method param)</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddGenericEventDataSource(string name, int dataSourcePort, string dataSourceSeparator, int dataSourceEncoding, bool dataSourceLog, string dataSourceEcho, string dataSourceAllowed, string dataSourceAllowed6, string dataSourceProtocol, string dataSourceAddressFamily)
        {
            // Only ArgumentException is caught. Any other exception from the calls below reaches
            // the caller.
            try
            {
				// This is a two-step call. This ExecuteMethod returns a wrapper for the method's
				// parameters, and the ExecuteMethod on that wrapper below submits them. All
				// SetProperty calls must therefore sit between the two.
				ConfigurationApiItemWrapper paramWrapper = Wrapper.ExecuteMethod("AddGenericEventDataSource");
		
				// Each key must match the server's parameter name exactly.
				paramWrapper.SetProperty("Name", name);
				// Numbers are written with the invariant culture, so port 1234 becomes "1234".
				paramWrapper.SetProperty("DataSourcePort", dataSourcePort.ToString(CultureInfo.InvariantCulture));
				paramWrapper.SetProperty("DataSourceSeparator", dataSourceSeparator);
				paramWrapper.SetProperty("DataSourceEncoding", dataSourceEncoding.ToString(CultureInfo.InvariantCulture));
				// Written as "True" or "False" from bool.ToString.
				paramWrapper.SetProperty("DataSourceLog", dataSourceLog.ToString());
				// Enum parameters are passed as given. Take them from the matching *Values
				// dictionaries on GenericEventDataSource.
				paramWrapper.SetProperty("DataSourceEcho", dataSourceEcho);
				paramWrapper.SetProperty("DataSourceAllowed", dataSourceAllowed);
				paramWrapper.SetProperty("DataSourceAllowed6", dataSourceAllowed6);
				paramWrapper.SetProperty("DataSourceProtocol", dataSourceProtocol);
				paramWrapper.SetProperty("DataSourceAddressFamily", dataSourceAddressFamily);
				// The ServerTask wraps the result of the second ExecuteMethod call.
				return new ServerTask(paramWrapper.ExecuteMethod("AddGenericEventDataSource"));
			}
            catch (ArgumentException ae)
            {
                // The failure is logged with the method name and the exception message. The method
                // then returns null, so callers must check for it.
                EnvironmentManager.Instance.Log(false, "GenericEventDataSourceFolder", "Unable to call method 'AddGenericEventDataSource':" + ae.Message);
            }
            
            return null;
        }
        /// <summary>
        /// Method -- AddGenericEventDataSource: -
        /// </summary>
        /// <returns>A AddGenericEventDataSourceServerTask object of type: Add</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddGenericEventDataSourceServerTask AddGenericEventDataSource()
        {
            try
            {
				// Returns the typed task over the parameter wrapper without setting any parameter,
				// so the caller fills them in.
				return new AddGenericEventDataSourceServerTask(Wrapper.ExecuteMethod("AddGenericEventDataSource"));
			}
            catch (ArgumentException ae)
            {
                EnvironmentManager.Instance.Log(false, "GenericEventDataSourceFolder", "Unable to call method 'AddGenericEventDataSource':" + ae.Message);
            }
            
            return null;
        }
        /// <summary>
        /// Method -- RemoveGenericEventDataSource: -
        /// </summary>
        /// <param name="itemSelection">Parameter -- ItemSelection. Type: ConfigurationItemSelection</param>
        /// <returns>New ServerTask object of type: Remove (Method param)</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveGenericEventDataSource(string itemSelection)
        {
            try
            {
				// This follows the same two-step pattern as the add: parameters are set on this
				// wrapper, then submitted by its own ExecuteMethod.
				ConfigurationApiItemWrapper paramWrapper = Wrapper.ExecuteMethod("RemoveGenericEventDataSource");
		
				// itemSelection is passed as given, and no format check is made here.
				paramWrapper.SetProperty("ItemSelection", itemSelection);
				return new ServerTask(paramWrapper.ExecuteMethod("RemoveGenericEventDataSource"));
			}
            catch (ArgumentException ae)
            {
                // On ArgumentException the failure is logged, and null is returned instead of a
                // task.
                EnvironmentManager.Instance.Log(false, "GenericEventDataSourceFolder", "Unable to call method 'RemoveGenericEventDataSource':" + ae.Message);
            }
            
            return null;
        }
        /// <summary>
        /// Method -- RemoveGenericEventDataSource: -
        /// </summary>
        /// <returns>A RemoveGenericEventDataSourceServerTask object of type: Remove</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveGenericEventDataSourceServerTask RemoveGenericEventDataSource()
        {
            try
            {
				// Parameters are left unset for the caller to fill on the returned task.
				return new RemoveGenericEventDataSourceServerTask(Wrapper.ExecuteMethod("RemoveGenericEventDataSource"));
			}
            catch (ArgumentException ae)
            {
                EnvironmentManager.Instance.Log(false, "GenericEventDataSourceFolder", "Unable to call method 'RemoveGenericEventDataSource':" + ae.Message);
            }
            
            return null;
        }
    }   // end of Class
}   // end of namespace
