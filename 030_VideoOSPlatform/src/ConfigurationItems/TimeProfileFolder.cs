/*
 * Exposes a time profile folder item. TimeProfiles reads the folder's children and wraps each one
 * whose ItemType is "TimeProfile". The Add and Remove methods invoke the server method of the same
 * name through Wrapper and return the result as a server task. The overloads that take arguments
 * call ExecuteMethod once to get a wrapper, set their inputs on that wrapper, then call the same
 * method again on it. The parameterless overloads return the first wrapper inside a typed task. In
 * every method, an ArgumentException is logged and becomes a null return, while other exceptions
 * propagate to the caller.
 */
using System;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <exclude />
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class TimeProfileFolder : IConfigurationItem
    {
        /// <exclude/>
        public TimeProfileFolder(ServerId serverId, ConfigurationItem timeProfileFolder) : base(serverId, timeProfileFolder)
        {
        }
        /// <exclude/>
        public TimeProfileFolder(ServerId serverId, string path) : base(serverId, path)
        {
        }
        /// <exclude/>
        public TimeProfileFolder(FQID fqid) : base( fqid )
        {
        }
		/// <exclude/>
        public TimeProfileFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/TimeProfileFolder")
		{
		}
		/// <summary>
		/// Builds a new list on each read, so adding to or removing from the returned collection
		/// does not change the folder. Children of any other ItemType are skipped, and a folder
		/// with no children yields an empty list.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <exclude/>
        public ICollection<TimeProfile> TimeProfiles
        {
		    get
		    {
			    ConfigurationItem[] configurationItems = Wrapper.Children();
			    List<TimeProfile> items = new List<TimeProfile>();
			    foreach (ConfigurationItem item in configurationItems)
			   	{
			   		// The comparison is exact and case-sensitive, so a child whose ItemType is
			   		// "timeprofile" is left out.
			   		if (item.ItemType == "TimeProfile")
			   		{
			   			// Each wrapper is built with this folder's ServerId, so it addresses the
			   			// same server as the folder.
			   			items.Add(new TimeProfile(ServerId, item));
		   			}
	   			}
				return items;
			}
		}

		/// <summary>
		/// Order matters here. The properties are set on the wrapper that the first ExecuteMethod
		/// returns, and the second call runs on that wrapper, not on this folder's Wrapper. The
		/// three arguments are passed through as given, without checks for null or empty text.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public ServerTask AddTimeProfile(string name, string description, string timeProfileType)
		{
			try 
			{
				VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper;
				wrapper = Wrapper.ExecuteMethod("AddTimeProfile", null);
				wrapper.SetProperty("Name", name);
				wrapper.SetProperty("Description", description);
				wrapper.SetProperty("TimeProfileType", timeProfileType);
				return new ServerTask(wrapper.ExecuteMethod("AddTimeProfile", null));
			}
			catch (System.ArgumentException ex)
			{
				// Only ArgumentException is caught. After logging, control falls through to return
				// null, so callers need to check the result for null.
				EnvironmentManager.Instance.Log(false, "TimeProfileFolder", "Unable to call method 'AddTimeProfile':" + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Makes a single ExecuteMethod call and wraps its result in an AddTimeProfileServerTask
		/// without setting any properties on it.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public AddTimeProfileServerTask AddTimeProfile()
		{
			try 
			{
				return new AddTimeProfileServerTask(Wrapper.ExecuteMethod("AddTimeProfile", null));
			}
			catch (System.ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "TimeProfileFolder", "Unable to call method 'AddTimeProfile':" + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Follows the same two-step sequence as the three-argument AddTimeProfile, with
		/// ItemSelection as the only input, passed through unchecked.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public ServerTask RemoveTimeProfile(string itemSelection)
		{
			try 
			{
				VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper;
				wrapper = Wrapper.ExecuteMethod("RemoveTimeProfile", null);
				wrapper.SetProperty("ItemSelection", itemSelection);
				return new ServerTask(wrapper.ExecuteMethod("RemoveTimeProfile", null));
			}
			catch (System.ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "TimeProfileFolder", "Unable to call method 'RemoveTimeProfile':" + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Counterpart of the overload above that returns the first ExecuteMethod result in a
		/// RemoveTimeProfileServerTask without setting ItemSelection. Returns null after a logged
		/// ArgumentException.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public RemoveTimeProfileServerTask RemoveTimeProfile()
		{
			try 
			{
				return new RemoveTimeProfileServerTask(Wrapper.ExecuteMethod("RemoveTimeProfile", null));
			}
			catch (System.ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "TimeProfileFolder", "Unable to call method 'RemoveTimeProfile':" + ex.Message);
			}
			return null;
		}
    }
}
