using System;
using System.Collections.Generic;

using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Proxy.ConfigApi;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Microphone Group Folder Configuration Item - represents a the MicrophoneGroups defined on a VideoOS Recording Server.
    /// </summary>
	[ExcludeFromCodeCoverageAttribute()]
	public class MicrophoneGroupFolder : IConfigurationItem
    {
        /// <summary>
        /// Creates an instance of the MicrophoneGroupFolder configuration item.
        /// </summary>
		public MicrophoneGroupFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem microphoneGroupFolder)
            : base(serverId, microphoneGroupFolder)
        {
        }

        /// <summary>
        /// Creates an instance of the MicrophoneGroupFolder configuration item.
        /// </summary>
        public MicrophoneGroupFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
		}

        /// <summary>
        /// Creates an instance of the MicrophoneGroupFolder configuration item.
        /// </summary>
		public MicrophoneGroupFolder(FQID fqid)
            : base(fqid)
        {
        }

		/// <summary>
		/// Creates an instance of the MicrophoneGroupFolder configuration item for the master Management Server.
		/// </summary>
		public MicrophoneGroupFolder()
			: base(EnvironmentManager.Instance.MasterSite.ServerId, @"/MicrophoneGroupFolder")
		{
		}


		/// <summary>
		/// No documentation for this generated item
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ICollection<MicrophoneGroup> MicrophoneGroups
		{
			get
			{
				// A fresh list is built on every read; adding to or removing from the returned
				// collection does not change the server.
				VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] items = this.Wrapper.Children();
				List<MicrophoneGroup> itemsToReturn = new List<MicrophoneGroup>();
				foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in items)
				{
					// Children of other types are skipped, so the count covers only
					// MicrophoneGroup items.
					if (item.ItemType == "MicrophoneGroup")
					{
						itemsToReturn.Add(new MicrophoneGroup(ServerId, item));
					}
				}
				return itemsToReturn;
			}
		}

		/// <summary>
		/// No documentation for this generated item
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask AddDeviceGroup(string groupName, string groupDescription)
		{
			try
			{
				// The first ExecuteMethod call returns a parameter wrapper for the task; the
				// second call, made after the parameters are set, is the one that runs it.
				ConfigurationApiItemWrapper wrapper = this.Wrapper.ExecuteMethod("AddDeviceGroup");
				wrapper.SetProperty("GroupName", groupName);
				wrapper.SetProperty("GroupDescription", groupDescription);
				// The returned ServerTask reflects the state the server reports right after the
				// call; the caller follows it for completion.
				return new ServerTask(wrapper.ExecuteMethod("AddDeviceGroup"));
			}
			catch (System.ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "MicrophoneGroupFolder", "Unable to call method 'AddDeviceGroup':" + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// No documentation for this generated item
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public AddDeviceGroupServerTask AddDeviceGroup()
		{
			try
			{
				// The task is only prepared, not run; the caller fills in its parameters and runs
				// it through the returned object.
				return new AddDeviceGroupServerTask(this.Wrapper.ExecuteMethod("AddDeviceGroup"));
			}
			catch (System.ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "MicrophoneGroupFolder", "Unable to call method 'AddDeviceGroup':" + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// No documentation for this generated item
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask RemoveDeviceGroup(bool removeMembers, string itemSelection)
		{
			try
			{
				// Same two-step pattern as AddDeviceGroup: get the parameter wrapper, fill it in,
				// then execute.
				ConfigurationApiItemWrapper wrapper = this.Wrapper.ExecuteMethod("RemoveDeviceGroup");
				// The flag is sent as "True" or "False", the form bool.ToString produces.
				wrapper.SetProperty("RemoveMembers", removeMembers.ToString());
				wrapper.SetProperty("ItemSelection", itemSelection);
				return new ServerTask(wrapper.ExecuteMethod("RemoveDeviceGroup"));
			}
			catch (System.ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "MicrophoneGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// No documentation for this generated item
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public RemoveDeviceGroupServerTask RemoveDeviceGroup()
		{
			try
			{
				// The caller can read the allowed ItemSelection values from the returned task
				// before running it.
				return new RemoveDeviceGroupServerTask(this.Wrapper.ExecuteMethod("RemoveDeviceGroup"));
			}
			catch (System.ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "MicrophoneGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + ex.Message);
			}
			return null;
		}

		/// <summary>
		/// No documentation for this generated item
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask RemoveDeviceGroup(string itemSelection)
		{
			try
			{
				// Unlike the overload with removeMembers, RemoveMembers is left at whatever the
				// server supplies in the parameter wrapper.
				ConfigurationApiItemWrapper wrapper = this.Wrapper.ExecuteMethod("RemoveDeviceGroup");
				wrapper.SetProperty("ItemSelection", itemSelection);
				return new ServerTask(wrapper.ExecuteMethod("RemoveDeviceGroup"));
			}
			catch (System.ArgumentException ex)
			{
				EnvironmentManager.Instance.Log(false, "MicrophoneGroupFolder", "Unable to call method 'RemoveDeviceGroup':" + ex.Message);
			}
			return null;
		}
	}
}
