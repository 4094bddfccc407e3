using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Items of type 'StateGroupFolder' are the internal representation of an configration item.
    /// <seealso cref="IConfigurationItem"/> for full list of available methods.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StateGroupFolder : IConfigurationItem
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="StateGroupFolder"/> class.
        /// </summary>
        /// <param name="serverId">Essential information about <see cref="ServerId"/>.</param>
        /// <param name="stateGroupFolder">An internal representation of an configuration item.</param>
		public StateGroupFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem stateGroupFolder)
            : base(serverId, stateGroupFolder)
        { }

        /// <summary>
        /// Constructs a new instance of the <see cref="StateGroupFolder"/> class.
        /// </summary>
        /// <param name="serverId">Essential information about <see cref="ServerId"/>.</param>
        /// <param name="path">Specifies the concrete path where the item resides in the hierarchy of available items.</param>
		public StateGroupFolder(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructs a new instance of the <see cref="StateGroupFolder"/> class.
        /// </summary>
        /// <param name="fqid">Fully qualified identifier. See FQID for more information</param>
		public StateGroupFolder(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// Constructs a new instance of the <see cref="StateGroupFolder"/> class.
        /// </summary>
        public StateGroupFolder()
            : base(EnvironmentManager.Instance.MasterSite.ServerId, "/StateGroupFolder")
        { }



        #region public properties

		/// <summary>
		/// List of State Group children.  Represents all the child items currently exist in this State Groups Folder
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ICollection<StateGroup> StateGroups
		{
			// Read fresh from the server on every access, and items of other types are skipped. An
			// empty folder gives an empty list.
			get
			{
				ConfigurationItem[] allChildren = Wrapper.Children();
				List<StateGroup> res = new List<StateGroup>();
				foreach (ConfigurationItem singleChild in allChildren)
				{
					if (singleChild.ItemType == "StateGroup")
					{
					    res.Add(new StateGroup(ServerId, singleChild));
					}
				}
				return res;
			}
		}

        #endregion

        #region public methods
		/// <summary>
		/// The states collection is passed whole as one property. The server task runs only on the
		/// second ExecuteMethod call, after Id, Name and States are set.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask AddStateGroup(string id, string name, System.Collections.ObjectModel.Collection<String> states)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("AddStateGroup");
				wr.SetProperty("Id", id);
                wr.SetProperty("Name", name);
                wr.SetProperty("States", states);

                ConfigurationApiItemWrapper wr2 = wr.ExecuteMethod("AddStateGroup");
                return new ServerTask(wr2);
            }
            catch (ArgumentException ax)
            {
				// On an ArgumentException the error is logged and null is returned, so callers
				// must check for null.
				EnvironmentManager.Instance.Log(false, "StateGroupFolder", "Unable to call method 'AddStateGroup':" + ax.Message);
            }
            return null;
        }

		/// <remarks>Use this method if you want to set properties first and then execute it.</remarks>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public AddStateGroupServerTask AddStateGroup()
        {
            // Returns the task item without running it; the caller sets properties and executes
            // it.
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("AddStateGroup");
                AddStateGroupServerTask singleResult = new AddStateGroupServerTask(wr);
                return singleResult;
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "StateGroupFolder", "Unable to call method 'AddStateGroup':" + ax.Message);
            }
            return null;
        }

		/// <summary>
		/// ItemSelection is passed through as given; the server decides which groups it selects.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask RemoveStateGroup(string itemSelection)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("RemoveStateGroup");
				wr.SetProperty("ItemSelection", itemSelection);

                ConfigurationApiItemWrapper wr2 = wr.ExecuteMethod("RemoveStateGroup");
                return new ServerTask(wr2);
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "StateGroupFolder", "Unable to call method 'RemoveStateGroup':" + ax.Message);
            }
            return null;
        }

		/// <remarks>Use this method if you want to set properties first and then execute it.</remarks>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public RemoveStateGroupServerTask RemoveStateGroup()
        {
            // Returns the task item without running it; the caller fills in the properties before
            // executing it.
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("RemoveStateGroup");
                RemoveStateGroupServerTask singleResult = new RemoveStateGroupServerTask(wr);
                return singleResult;
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "StateGroupFolder", "Unable to call method 'RemoveStateGroup':" + ax.Message);
            }
            return null;
        }
        #endregion

    }
}
