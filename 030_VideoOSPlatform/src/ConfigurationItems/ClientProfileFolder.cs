using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
	/// <summary>
	/// Defines a profile (settings) on the management server for the clients to use all or some of the settings.
	/// Profiles apply to all clients.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class ClientProfileFolder : IConfigurationItem
	{
        /// <summary>
        /// Creates a new instance of the ClientProfileFolder class
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="clientProfileFolder"></param>
        public ClientProfileFolder(ServerId serverId, ConfigurationItem clientProfileFolder) : base(serverId,clientProfileFolder)
        {
        }
        /// <summary>
        /// Creates a new instance of the ClientProfileFolder class
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path"></param>
        public ClientProfileFolder(ServerId serverId, string path) : base(serverId, path)
        {
        } 
        /// <summary>
        /// Creates a new instance of the ClientProfileFolder class
        /// </summary>
        /// <param name="fqid"></param>
        public ClientProfileFolder(FQID fqid) : base(fqid)
        {
        }
        /// <summary>
        /// Creates a new instance of the ClientProfileFolder class
        /// </summary>
        public ClientProfileFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/ClientProfileFolder")
        {
        }

        /// <summary>
        /// Returns a collection of the available ClientProfiles which has this folder as parent
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ICollection<ClientProfile> ClientProfiles
		{
			get
			{
				// Children are fetched from the server on every read, so each access returns a
				// fresh list and repeated reads cost a round trip each.
				ConfigurationItem[] children = Wrapper.Children();
				List<ClientProfile> coll = new List<ClientProfile>();
				foreach (ConfigurationItem child in children)
				{
					// Only children of type "ClientProfile" are kept; other item types under this
					// folder are skipped. With no matching children the result is an empty list,
					// never null.
					if (child.ItemType == "ClientProfile")
					{
						coll.Add(new ClientProfile(ServerId, child));
					}
				}

				return coll;
			}
		}

		/// <summary>
		/// Creates a ClientProfile on the Management Server
		/// </summary>
		/// <param name="name">The name to be given to the new ClientProfile</param>
		/// <param name="description">A description of the ClientProfile being added</param>
		/// <returns>The awaitable ServerTask for the action</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask AddClientProfile(String name, String description)
		{
			try
			{
				// The first call returns a wrapper for the method's input form; Name and
				// Description must be set on it before the second call, which submits it and
				// yields the task.
				ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("AddClientProfile", null);
				wrapper.SetProperty("Name", name);
                wrapper.SetProperty("Description", description);
                // Only ArgumentException is caught; any other exception reaches the caller.
                return new ServerTask(wrapper.ExecuteMethod("AddClientProfile", null));
			}
			catch (ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "ClientProfileFolder", "Unable to call method 'AddClientProfile':" + ex.Message);
			}
			// Reached only after an ArgumentException was logged, so callers must check for null
			// rather than expect an exception.
			return null;
		}

        /// <summary>
        /// Strongly typed version of Creating a ClientProfile on the Management Server
        /// </summary>
        /// <returns>The awaitable ServerTask for the action</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public AddClientProfileServerTask AddClientProfile()
        {
	        try
		    {
	            // The form is returned unsubmitted; the caller fills it through the typed task and
	            // runs it from there.
	            ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("AddClientProfile", null);
	            return new AddClientProfileServerTask(wrapper);
	        }
	        catch (ArgumentException ex)
	        {
	            EnvironmentManager.Instance.Log(false, "ClientProfileFolder", "Unable to call method 'AddClientProfile':" + ex.Message);
	        }
	        // Null after a logged ArgumentException, as with the other methods here.
	        return null;
        }

        /// <summary>
        /// Removes a ClientProfile on the Management Server
        /// </summary>
        /// <param name="itemSelection">the values identyfying which ClientProfile should get removed.</param>
        /// <returns>The awaitable ServerTask for the action</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveClientProfile(String itemSelection)
        {
            try
            {
                // Same two-step pattern as adding: fetch the input form, set ItemSelection, then
                // execute to get the task.
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RemoveClientProfile", null);
                wrapper.SetProperty("ItemSelection", itemSelection);
                return new ServerTask(wrapper.ExecuteMethod("RemoveClientProfile", null));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "ClientProfileFolder", "Unable to call method 'RemoveClientProfile':" + ex.Message);
            }
            // Null after a logged ArgumentException, so callers must check for null.
            return null;
        }

        /// <summary>
        /// Strongly typed version of Removing a ClientProfile on the Management Server
        /// </summary>
        /// <returns>The awaitable ServerTask for the action</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveClientProfileServerTask RemoveClientProfile()
        {
            try
            {
                ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RemoveClientProfile", null);
                // The returned task wraps the unsubmitted form so the caller can set the selection
                // itself.
                return new RemoveClientProfileServerTask(wrapper);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "ClientProfileFolder", "Unable to call method 'RemoveClientProfile':" + ex.Message);
            }
            return null;
        }
    }
}
