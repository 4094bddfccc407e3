using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Items of type 'SpeakerGroupFolder' are the internal representation of an configration item.
    /// <seealso cref="IConfigurationItem"/> for full list of available methods.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SpeakerGroupFolder : IConfigurationItem
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="SpeakerGroupFolder"/> class.
        /// </summary>
        /// <param name="serverId">Essential information about <see cref="ServerId"/>.</param>
        /// <param name="speakerGroupFolder">An internal representation of an configuration item.</param>
		public SpeakerGroupFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem speakerGroupFolder)
            : base(serverId, speakerGroupFolder)
        { }

        /// <summary>
        /// Constructs a new instance of the <see cref="SpeakerGroupFolder"/> class.
        /// </summary>
        /// <param name="serverId">Essential information about <see cref="ServerId"/>.</param>
        /// <param name="path">Specifies the concrete path where the item resides in the hierarchy of available items.</param>
		public SpeakerGroupFolder(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Constructs a new instance of the <see cref="SpeakerGroupFolder"/> class.
        /// </summary>
        /// <param name="fqid">Fully qualified identifier. See FQID for more information</param>
		public SpeakerGroupFolder(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// Constructs a new instance of the <see cref="SpeakerGroupFolder"/> class.
        /// </summary>
        public SpeakerGroupFolder()
            : base(EnvironmentManager.Instance.MasterSite.ServerId, "/SpeakerGroupFolder")
        { }



        #region public properties

		/// <summary>
		/// List of SpeakerGroup children.  Represents all the child items currently exist in this SpeakerGroupFolder.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ICollection<SpeakerGroup> SpeakerGroups
		{
			// Rebuilt from the server's child list on every read, so each access costs a round
			// trip and returns a new list; changes to that list never reach the server.
			get
			{
				ConfigurationItem[] allChildren = Wrapper.Children();
				List<SpeakerGroup> res = new List<SpeakerGroup>();
				foreach (ConfigurationItem singleChild in allChildren)
				{
					// Children of other item types are skipped, so an empty folder or one with no
					// speaker groups yields an empty list, not null.
					if (singleChild.ItemType == "SpeakerGroup")
					{
					    res.Add(new SpeakerGroup(ServerId, singleChild));
					}
				}
				return res;
			}
		}

        #endregion

        #region public methods
		/// <summary>
		/// Two server calls are made: the first yields a task item whose properties are filled in,
		/// and the second call on that item runs it. The returned task wraps the result of the
		/// second call.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask AddDeviceGroup(string groupName, string groupDescription)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("AddDeviceGroup");
                wr.SetProperty("GroupName", groupName);
				wr.SetProperty("GroupDescription", groupDescription);

                // Runs the method on the task item prepared above, not on the folder, so the group
                // name and description set there are what the server receives.
                ConfigurationApiItemWrapper wr2 = wr.ExecuteMethod("AddDeviceGroup");
                return new ServerTask(wr2);
            }
            catch (ArgumentException ax)
            {
				// Only ArgumentException is caught and logged; the caller then gets null, so
				// callers must check for null. Other exceptions propagate.
				EnvironmentManager.Instance.Log(false, "SpeakerGroupFolder", "Unable to call method 'AddDeviceGroup':" + ax.Message);
            }
            return null;
        }

		/// <remarks>Use this method if you want to set properties first and then execute it.</remarks>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public AddDeviceGroupServerTask AddDeviceGroup()
        {
            // Only the task item is created here; nothing runs until the caller sets its
            // properties and executes the returned task.
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("AddDeviceGroup");
                AddDeviceGroupServerTask singleResult = new AddDeviceGroupServerTask(wr);
                return singleResult;
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "SpeakerGroupFolder", "Unable to call method 'AddDeviceGroup':" + ax.Message);
            }
            return null;
        }

		/// <summary>
		/// RemoveMembers is sent as bool.ToString(), which gives "True" or "False" with a capital
		/// first letter.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask RemoveDeviceGroup(bool removeMembers, string itemSelection)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("RemoveDeviceGroup");
                wr.SetProperty("RemoveMembers", removeMembers.ToString());
				wr.SetProperty("ItemSelection", itemSelection);

                ConfigurationApiItemWrapper wr2 = wr.ExecuteMethod("RemoveDeviceGroup");
                return new ServerTask(wr2);
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "SpeakerGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + ax.Message);
            }
            return null;
        }

		/// <remarks>Use this method if you want to set properties first and then execute it.</remarks>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public RemoveDeviceGroupServerTask RemoveDeviceGroup()
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("RemoveDeviceGroup");
                RemoveDeviceGroupServerTask singleResult = new RemoveDeviceGroupServerTask(wr);
                return singleResult;
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "SpeakerGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + ax.Message);
            }
            return null;
        }

		/// <summary>
		/// Same as the overload above but leaves RemoveMembers unset, so the server's own value for
		/// it applies.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask RemoveDeviceGroup(string itemSelection)
        {
            try
            {
                ConfigurationApiItemWrapper wr;
                wr = Wrapper.ExecuteMethod("RemoveDeviceGroup");
				wr.SetProperty("ItemSelection", itemSelection);

                ConfigurationApiItemWrapper wr2 = wr.ExecuteMethod("RemoveDeviceGroup");
                return new ServerTask(wr2);
            }
            catch (ArgumentException ax)
            {
				EnvironmentManager.Instance.Log(false, "SpeakerGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + ax.Message);
            }
            return null;
        }
        #endregion

    }
}
