using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.ConfigurationItems
{
	/// <summary>
	/// SpeakerFolder contains all the information about a speaker folder
	/// SpeakerFolder is one of up childnodes of the speaker device tree in the configuration API
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class SpeakerFolder : IConfigurationItem
	{
		/// <summary>
		/// All items must be based on a ConfigurationItem
		/// </summary>
		/// <param name="serverId">The ServerId this item belongs to</param>
		/// <param name="speakerFolder">The CM item</param>
		public SpeakerFolder(ServerId serverId, ConfigurationItem speakerFolder) : base (serverId, speakerFolder) {}

        /// <summary>
		/// All items must be based on a ConfigurationItem
		/// </summary>
		/// <param name="serverId">The ServerId this item belongs to</param>
		/// <param name="path">CM path</param>
		public SpeakerFolder(ServerId serverId, string path) : base(serverId, path) {}

        /// <summary>
		/// All items must be based on a FQID
		/// </summary>
		/// <param name="fqid">The FQID this item belongs to</param>
		public SpeakerFolder(FQID fqid) : base(fqid) {}

		/// <summary>
		/// Speakers..
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ICollection<Speaker> Speakers
		{
			get
			{
				// Children() is read once per access, and a new list is built each time. Adding to
				// or removing from the returned list does not change the folder.
				ConfigurationItem[] speakers = Wrapper.Children();
				List<Speaker> children = new List<Speaker>();
				foreach (ConfigurationItem item in speakers)
				{
					// Only children whose ItemType is "Speaker" become Speaker objects. Other
					// child types are skipped.
					if (item.ItemType == "Speaker")
						children.Add(new Speaker(ServerId, item));
				}
				// When there are no speaker children this is an empty list, never null.
				return children;
			}
		}


        #region Method Wrappers
		/// <summary>
		/// Method wrapper for method 'AddDeviceGroupMember'.
		/// </summary>
		/// <param name="itemSelection">The ability to select items that you want to add to the device group.</param>
		/// <returns>ServerTask. <see cref="ServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask AddDeviceGroupMember(string itemSelection)
		{
			try
			{
				// The arguments go onto the wrapper from the first ExecuteMethod, and the second
				// ExecuteMethod on that wrapper runs it. Setting ItemSelection after that call
				// would not reach it.
				ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("AddDeviceGroupMember");
				wrapper.SetProperty("ItemSelection", itemSelection);

				return new ServerTask(wrapper.ExecuteMethod("AddDeviceGroupMember"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                // Only ArgumentException is caught and logged. Other exceptions reach the caller,
                // and here null means that logged failure.
                EnvironmentManager.Instance.Log(false, "SpeakerFolder", "Unable to call method 'AddDeviceGroupMember':" + argex.Message);
			}
			return null;
		}

		/// <summary>
		/// Method wrapper for method 'AddDeviceGroupMember'.
		/// </summary>
		/// <returns>AddDeviceGroupMemberServerTask. <see cref="AddDeviceGroupMemberServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public AddDeviceGroupMemberServerTask AddDeviceGroupMember()
		{
			try
			{
				// This overload returns the typed task around the first ExecuteMethod result. No
				// ItemSelection is set and no second call is made.
				return new AddDeviceGroupMemberServerTask(Wrapper.ExecuteMethod("AddDeviceGroupMember"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "SpeakerFolder", "Unable to call method 'AddDeviceGroupMember':" + argex.Message);
			}
			return null;
		}
		/// <summary>
		/// Method wrapper for method 'RemoveDeviceGroupMember'.
		/// </summary>
		/// <param name="itemSelection">The ability to select items that you want to remove from the group.</param>
		/// <returns>ServerTask. <see cref="ServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ServerTask RemoveDeviceGroupMember(string itemSelection)
		{
			try
			{
				ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("RemoveDeviceGroupMember");
				// itemSelection is passed on unchanged. A null or unknown selection is not checked
				// before the call.
				wrapper.SetProperty("ItemSelection", itemSelection);

				return new ServerTask(wrapper.ExecuteMethod("RemoveDeviceGroupMember"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "SpeakerFolder", "Unable to call method 'RemoveDeviceGroupMember':" + argex.Message);
			}
			return null;
		}

		/// <summary>
		/// Method wrapper for method 'RemoveDeviceGroupMember'.
		/// </summary>
		/// <returns>RemoveDeviceGroupMemberServerTask. <see cref="RemoveDeviceGroupMemberServerTask" />. Can be null.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public RemoveDeviceGroupMemberServerTask RemoveDeviceGroupMember()
		{
			try
			{
				return new RemoveDeviceGroupMemberServerTask(Wrapper.ExecuteMethod("RemoveDeviceGroupMember"));
			}
			// maybe a new method. Then this will fail.
			catch (ArgumentException argex)
			{
                EnvironmentManager.Instance.Log(false, "SpeakerFolder", "Unable to call method 'RemoveDeviceGroupMember':" + argex.Message);
			}
			return null;
		}
        #endregion
	}
}
