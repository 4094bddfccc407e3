/*
 * Exposes the user-defined event folder. UserDefinedEvents reads the folder's children and wraps
 * each one whose ItemType is "UserDefinedEvent". The Add and Remove methods invoke the server
 * method of the same name through Wrapper and return the result as a server task. Overloads that
 * take an argument call ExecuteMethod, set their input on the returned wrapper, then call the
 * method again on that wrapper. Parameterless overloads return the first wrapper in a typed task.
 * An ArgumentException anywhere in these methods is logged and becomes a null return. The
 * parameterless constructor targets the master site's server at the folder's fixed path.
 */
using System;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <exclude />
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class UserDefinedEventFolder : IConfigurationItem
    {
        /// <exclude/>
        public UserDefinedEventFolder(ServerId serverId, ConfigurationItem userDefinedEventFolder) : base(serverId, userDefinedEventFolder)
        {
        }
        /// <exclude/>
        public UserDefinedEventFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }
        /// <exclude/>
        public UserDefinedEventFolder(FQID fqid) : base( fqid )
        {
        }
		/// <exclude/>
        public UserDefinedEventFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/UserDefinedEventFolder")
		{
		}
		/// <summary>
		/// Builds a new list on each read, so changes to the returned collection leave the folder
		/// untouched. A folder with no matching children yields an empty list.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <exclude/>
        public ICollection<UserDefinedEvent> UserDefinedEvents
        {
		    get
		    {
			    ConfigurationItem[] configurationItems = Wrapper.Children();
			    List<UserDefinedEvent> items = new List<UserDefinedEvent>();
			    foreach (ConfigurationItem item in configurationItems)
			   	{
			   		// The comparison is exact and case-sensitive; children with any other ItemType
			   		// are skipped.
			   		if (item.ItemType == "UserDefinedEvent")
			   		{
			   			// Each event is built with this folder's ServerId.
			   			items.Add(new UserDefinedEvent(ServerId, item));
		   			}
	   			}
				return items;
			}
		}

		/// <summary>
		/// Order matters here. Name is set on the wrapper from the first ExecuteMethod call, and
		/// the second call runs on that wrapper rather than on this folder's Wrapper. The name is
		/// passed through as given.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public ServerTask AddUserDefinedEvent(string name)
		{
			try 
			{
				VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper;
				wrapper = Wrapper.ExecuteMethod("AddUserDefinedEvent", null);
				wrapper.SetProperty("Name", name);
				return new ServerTask(wrapper.ExecuteMethod("AddUserDefinedEvent", null));
			}
			catch (System.ArgumentException ex)
			{
				// Only ArgumentException is handled. Any other exception propagates to the caller.
				EnvironmentManager.Instance.Log(false, "UserDefinedEventFolder", "Unable to call method 'AddUserDefinedEvent':" + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Returns the first ExecuteMethod result wrapped in an AddUserDefinedEventServerTask, with
		/// no Name set on it.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public AddUserDefinedEventServerTask AddUserDefinedEvent()
		{
			try 
			{
				return new AddUserDefinedEventServerTask(Wrapper.ExecuteMethod("AddUserDefinedEvent", null));
			}
			catch (System.ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "UserDefinedEventFolder", "Unable to call method 'AddUserDefinedEvent':" + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Follows the same two-step sequence as AddUserDefinedEvent, with ItemSelection as the
		/// only input, passed through unchecked.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public ServerTask RemoveUserDefinedEvent(string itemSelection)
		{
			try 
			{
				VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper;
				wrapper = Wrapper.ExecuteMethod("RemoveUserDefinedEvent", null);
				wrapper.SetProperty("ItemSelection", itemSelection);
				return new ServerTask(wrapper.ExecuteMethod("RemoveUserDefinedEvent", null));
			}
			catch (System.ArgumentException ex)
			{
				// After logging, control falls through to return null, so callers need a null
				// check.
				EnvironmentManager.Instance.Log(false, "UserDefinedEventFolder", "Unable to call method 'RemoveUserDefinedEvent':" + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Wraps a single ExecuteMethod result in a RemoveUserDefinedEventServerTask without
		/// setting ItemSelection. Returns null after a logged ArgumentException.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public RemoveUserDefinedEventServerTask RemoveUserDefinedEvent()
		{
			try 
			{
				return new RemoveUserDefinedEventServerTask(Wrapper.ExecuteMethod("RemoveUserDefinedEvent", null));
			}
			catch (System.ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "UserDefinedEventFolder", "Unable to call method 'RemoveUserDefinedEvent':" + ex.Message);
			}
			return null;
		}
    }
}
