using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Client.Properties;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;
using Device = VideoOS.Common.Integration.Configuration.Device;
using TimeProfile = VideoOS.Management.VmoClient.TimeProfile;
using VideoOS.Platform;

namespace VideoOS.Administration.AddIn.PlatformAddIn.Environment
{
    // The VideoOS.Configuration namespace would hide the platform's Configuration here.
    using Configuration = VideoOS.Platform.Configuration;

	/// <summary>
	///   Implements a folder item containing all devices for one MeltaLio Corporate system.
	/// </summary>
	public class RecorderItemFolder : Item
	{
		private Guid _recorderId;
		private bool _propertiesBuilt;

		private Guid _filterKind = Guid.Empty;

		/// <summary>
		///   Constructs a RecorderItemFolder instance.
		/// </summary>
		/// <param name="recorder">Instance of a recorder used to create the folder</param>
		/// <param name="parentId">The parent ID of the current instance</param>
		public RecorderItemFolder(Recorder recorder, Guid parentId)
			: base(
				new FQID(new ServerId("XPCORS", recorder.MasterService.WebServerUri.Scheme, recorder.MasterService.WebServerUri.DnsSafeHost, recorder.MasterService.WebServerUri.Port, recorder.ID),
					parentId, recorder.ID, FolderType.SubFolder, Kind.Server), recorder.Name)
		{
			_recorderId = recorder.ID;
			_filterKind = Guid.Empty;
		}

		/// <summary>
		///   Constructs a RecorderItemFolder instance.
		/// </summary>
		/// <param name="recorder">Instance of a recorder used to create the folder</param>
		/// <param name="parentId">The parent ID of the current instance</param>
		/// <param name="filterKind">ItemKind to filter the folder with</param>
		public RecorderItemFolder(Recorder recorder, Guid parentId, Guid filterKind)
			: base(
				new FQID(new ServerId("XPCORS", recorder.MasterService.WebServerUri.Scheme, recorder.MasterService.WebServerUri.DnsSafeHost, recorder.MasterService.WebServerUri.Port, recorder.ID),
					parentId, recorder.ID, FolderType.SubFolder, Kind.Server), recorder.Name)
		{
			_recorderId = recorder.ID;
			_filterKind = filterKind;
		}

		/// <summary>
		///   Builds the list of child items for this actual object, the MeltaLio Corporate recording server.
		/// </summary>
		/// <returns>A list of Item objects</returns>
		public override List<Item> GetChildren()
		{
			// GetChildren may be called off the UI thread; the call is marshalled to the UI
			// control and blocks until it returns, so the configuration objects below are only
			// read on the UI thread.
			if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
			{
				return (List<Item>)XPCOEnvironmentManager.ControlOnUI.Invoke(new GetChildrenDel(GetChildren));
			}

			List<Item> items = new List<Item>();

			using (new WaitCursor())
			{
				Recorder recorder = StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders[_recorderId];
				if (recorder == null) return items;

				// Devices are loaded on demand; without this call the hardware and device
				// collections below may not be filled yet.
				recorder.EnsureDevicesLoaded();

				// if a full list requested
				if (_filterKind == Guid.Empty || _filterKind == Kind.Hardware)
				{
					// add 'Hardware' top folder
					if (recorder.Hardware.Count > 0)
						items.AddRange(new HardwareFolderItem(FQID.ServerId, ClientResources.DRARIVELAllHardware).GetChildren());
				}

				// go through each hardware
				foreach (IPHardware hw in recorder.Hardware)
				{
					// go through each device
					foreach (Device d in hw.Devices)
					{
						// if a full list requested OR we are looking for this particular type
						if (_filterKind == Guid.Empty || _filterKind == Util.CorporateTypeToKind(d.DeviceType))
						{
							// add device
							items.Add(new DeviceItem(d));
						}
					}
				}
			} // WaitCursor
			return items;
		}

		public override Dictionary<string, string> Properties
		{
			get
			{
				// The flag is set before BuildProperties runs, so a read of Properties from inside
				// the build (the indexer assignments below) does not start the build a second
				// time. If the build throws, it is not retried.
				if (!_propertiesBuilt)
				{
					_propertiesBuilt = true;
					BuildProperties();
				}
				return base.Properties;
			}
		}

		private void BuildProperties()
		{
			// When marshalled, the UI thread does the work and this call returns once it is done,
			// so the caller of Properties sees the filled dictionary.
			if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
			{
				XPCOEnvironmentManager.ControlOnUI.Invoke(new MethodInvoker(BuildProperties));
				return;
			}

			RecordingServer recordingServer = StaticApp.App.VmoClient.ManagementServer.RecordingServers[_recorderId];
			if (recordingServer != null)
			{
				// Display numbering starts at 1 and follows enumeration order, so a storage gets
				// keys such as "RS2_Name" or "RS2_AS3_Path" (second recording storage, third
				// archive). These numbers shift if storages are added or removed, so they can't be
				// used to identify a storage; the "_Id" key holds the real identity.
				int recordingServerCount = 1;
				// The below numbering does not match with the data model internal storage ID - it is only for display
				{
					foreach (RecordingStorage recordingStorage in recordingServer.RecordingStorages)
					{
						string recordingStorageNoIdAsString =
							string.Format(CultureInfo.InvariantCulture, "RS{0}_Name", recordingServerCount);
						Properties[recordingStorageNoIdAsString] = recordingStorage.Name;
						string recordingStorageDescriptionAsString =
							string.Format(CultureInfo.InvariantCulture, "RS{0}_Description", recordingServerCount);
						Properties[recordingStorageDescriptionAsString] = recordingStorage.Description;
						string recordingStoragePathAsString =
							string.Format(CultureInfo.InvariantCulture, "RS{0}_Path", recordingServerCount);
						Properties[recordingStoragePathAsString] = recordingStorage.Path;
						string recordingStorageIDAsString =
							string.Format(CultureInfo.InvariantCulture, "RS{0}_Id", recordingServerCount);
						Properties[recordingStorageIDAsString] = recordingStorage.Id.ToString();
						string recordingStorageMaxsizeAsString =
							string.Format(CultureInfo.InvariantCulture, "RS{0}_MaxSize", recordingServerCount);
						Properties[recordingStorageMaxsizeAsString] = recordingStorage.MaxSize.ToString(CultureInfo.InvariantCulture);
						// Layer 2 ---------------------------------------------------------------------------
						ArchiveStorageCollection arCol = recordingStorage.ArchiveStorages;
						if (arCol != null)
						{
							int archiveStorageCount = 1;
							{
								foreach (ArchiveStorage arch in arCol)
								{
									string archiveStorageNameAsString = string.Format(CultureInfo.InvariantCulture,
										"RS{0}_AS{1}_Name",
										recordingServerCount, archiveStorageCount);
									string archiveStoragePathAsString = string.Format(CultureInfo.InvariantCulture,
										"RS{0}_AS{1}_Path",
										recordingServerCount, archiveStorageCount);
									string archiveStorageIdAsString = string.Format(CultureInfo.InvariantCulture,
										"RS{0}_AS{1}_Id",
										recordingServerCount, archiveStorageCount);
									string archiveStorageMaxsizeAsString = string.Format(CultureInfo.InvariantCulture,
										"RS{0}_AS{1}_MaxSize", recordingServerCount, archiveStorageCount);
									string archiveStorageDescriptionAsString = string.Format(CultureInfo.InvariantCulture,
										"RS{0}_AS{1}_Description", recordingServerCount, archiveStorageCount);
									Properties[archiveStorageNameAsString] = arch.Name;
									Properties[archiveStoragePathAsString] = arch.Path;
									Properties[archiveStorageIdAsString] = arch.Id.ToString();
									Properties[archiveStorageMaxsizeAsString] = arch.MaxSize.ToString(CultureInfo.InvariantCulture);
									// The target frame rate key is written only when the reduced
									// frame rate archive feature is licensed, so a consumer can't
									// expect "RS{n}_AS{m}_TargetFramerate" to always be present.
									if (StaticApp.App.FeatureManager.
										IsFeatureLicensed("ArchiveReducedFrameRate"))
									{
										string str = string.Format(CultureInfo.InvariantCulture,
											"RS{0}_AS{1}_TargetFramerate",
											recordingServerCount, archiveStorageCount);
										Properties[str] = arch.TargetFramerate.ToString(CultureInfo.InvariantCulture);
									}

									// A null description is stored as an empty string, so every
									// archive storage always has a Description key.
									Properties[archiveStorageDescriptionAsString] = arch.Description ?? "";
									archiveStorageCount++;
								}
							}
						}
						// This counter names recording storages of one recording server, not
						// recording servers, in spite of its name.
						recordingServerCount++;
					}
				}
			}
		}
	}

	/// <summary>
	///   Folder item used for grouping purposes, e.g. "Cameras" contains <see
	///  cref="DeviceItem" />
	///   items for cameras for a <see
	///  cref="RecorderItem" />
	///    .
	/// </summary>
	public class DeviceFolderItem : Item
	{
		private Guid _deviceGroupId;
		private Guid _parentId;

		/// <summary>
		///   Constructor.
		/// </summary>
		/// <param name="serverId">An identification of the MeltaLio Management Server this item belongs to.</param>
		/// <param name="deviceGroup">A <see cref="DeviceGroup" />
		///  object that also contains the children data.</param>
		public DeviceFolderItem(ServerId serverId, DeviceGroup deviceGroup)
			: base(
				new FQID(serverId, Guid.Empty, deviceGroup.ID,
					(deviceGroup.BuiltIn) ? FolderType.SubFolder : FolderType.UserDefined, Util.CorporateTypeToKind(deviceGroup.DeviceType)),
				deviceGroup.Name)
		{
			_deviceGroupId = deviceGroup.ID;
			// A group with no parent leaves _parentId as Guid.Empty, which GetParent treats as a
			// top-level group under the current site.
			DeviceGroup parent = deviceGroup.Parent;
			if (parent != null)
			{
				_parentId = parent.ID;
			}
			Properties.Add("Description", deviceGroup.Description);
		}

		/// <summary>
		///   Builds the list of child items for any device group folder.
		/// </summary>
		/// <returns>A list of Item objects</returns>
		public override List<Item> GetChildren()
		{
			if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
			{
				return (List<Item>)XPCOEnvironmentManager.ControlOnUI.Invoke(new GetChildrenDel(GetChildren));
			}

			// caution: recursive 'right-off'
			List<Item> items = new List<Item>();

			DeviceGroup deviceGroup = StaticApp.App.ServerManager.OfflineConfigurationManager.FindDeviceGroupByDeviceGroupId(_deviceGroupId);
			// Returns null, not an empty list, when the group is gone or has neither subgroups nor
			// devices; callers must handle null. A group with empty but non-null collections
			// returns an empty list.
			if (deviceGroup == null || (deviceGroup.DeviceGroups == null && deviceGroup.Devices == null)) return null;

			// Subgroups are listed before devices, and each subgroup gets its own DeviceFolderItem
			// that loads its children lazily when asked.
			if (deviceGroup.DeviceGroups != null)
				foreach (DeviceGroup dg in deviceGroup.DeviceGroups)
					items.Add(new DeviceFolderItem(FQID.ServerId, dg));
			if (deviceGroup.Devices != null)
				foreach (Device d in deviceGroup.Devices)
					items.Add(new DeviceItem(d));

			return items;
		}

		/// <summary>
		///   Returns the kind of 'parent item' this class belongs to - <see cref="RecorderItem" />
		/// </summary>
		/// <returns>The kind of a parent item</returns>
		public override Item GetParent()
		{
			if (_parentId != Guid.Empty)
				return Configuration.Instance.GetItem(_parentId, FQID.Kind);
			return Configuration.Instance.GetItem(EnvironmentManager.Instance.CurrentSite);
		}
	}

	/// <summary>
	///   Folder item used for grouping purposes, e.g. "Rules" contains <see cref="EventConfigItem" />
	///   and <see cref="MultiEventConfigItem" /> items for defined rules.
	/// </summary>
	public class EventFolderItem : ConfigItem
	{
		/// <summary>
		///   Constructor.
		/// </summary>
		/// <param name="serverId">An identification of the MeltaLio Management Server this item belongs to.</param>
		/// <param name="name">Name to be displayed in the Management Application tree.</param>
		/// <param name="configurationManager">An instance of the configuration manager holding the information</param>
		public EventFolderItem(ServerId serverId, string name, ConfigurationManager configurationManager)
			: base(new FQID(serverId, serverId.Id, Kind.TriggerEvent, FolderType.SubFolder, Kind.TriggerEvent), name)
		{
			// Children are built once here from the given configuration manager; event types added
			// later show up only through AddChild.
			SetChildren(BuildChildren(configurationManager));
		}

		private List<Item> BuildChildren(ConfigurationManager configurationManager)
		{
			List<Item> items = new List<Item>();

			foreach (EventType eventType in configurationManager.EventTypes.Values)
			{
				// Hardware is the fallback when the generator type string does not parse. Such
				// event types are never listed, because only External types pass the filter below.
				EventGeneratorType egType = EventGeneratorType.Hardware;
				try
				{
					egType = (EventGeneratorType)Enum.Parse(typeof(EventGeneratorType), eventType.GeneratorType);
				}
				catch { }


				// Only user-defined software (external) events are listed; built-in software
				// events are left out.
				if (egType == EventGeneratorType.External && !eventType.BuiltIn)
				{
					ExternalEventConfigItem item = new ExternalEventConfigItem(
						 new FQID(FQID.ServerId, Guid.Empty, eventType.ID, FolderType.No, Kind.TriggerEvent)
					  , eventType.Name
					  , this
				  );
					item.Properties["SubType"] = eventType.GeneratorSubtype;
					items.Add(item);
				}

			}

			return items;
		}

		public override ConfigItem AddChild(string name, Guid kind, FolderType folderType)
		{
			ExternalEventConfigItem item = new ExternalEventConfigItem(name, FQID.ServerId, this);
			// The new item is not created at the server here. It is created by PropertiesModified
			// through Create, so a name that is rejected leaves nothing behind.
			if (!item.IsValidName(name))
				return null;

			return base.AddChild(item);
		}

		public override void RemoveChild(Item childItem)
		{
			ExternalEventConfigItem item = childItem as ExternalEventConfigItem;
			if (item != null)
			{
				// The event type is removed from the configuration before the item leaves the
				// tree. Delete does nothing for an item that was never created.
				item.Delete();
			}
			base.RemoveChild(childItem);
		}

		public override Item GetParent()
		{
			return Configuration.Instance.GetItem(FQID.ServerId, FQID.ServerId.Id, Kind.Server);
		}

	}

	/// <summary>
	///   Configuration item representing a "External Event" (see <see cref="EventFolderItem" />)
	///  in the MeltaLio Corporate configuration.
	/// </summary>
	internal class ExternalEventConfigItem : ConfigItem
	{
		private bool _created;
		private ConfigItem _parent;

		public ExternalEventConfigItem(FQID fqid, string name, ConfigItem parent)
			: base(fqid, name)
		{
			// This constructor is used for events already in the configuration, so they count as
			// created and later edits go to Update.
			_created = true;
			_parent = parent;
		}

		public ExternalEventConfigItem(string name, ServerId serverId, ConfigItem parent)
			: base(new FQID(serverId), name)
		{
			// A new item has no object ID yet; Create assigns a fresh Guid on the first
			// PropertiesModified.
			_created = false;
			_parent = parent;
		}

		public override void PropertiesModified()
		{
			if (!Created)
			{
				// The first call to PropertiesModified creates the event and every later call
				// updates it. A failure is raised as DRARIVELException rather than returned.
				_created = Create();
				if (!_created)
				{
					throw new DRARIVELException("ExternalEventConfigItem.PropertiesModified: Unable to create new ExternalEventConfigItem, check for previous defined event Guid or Name");
				}
			}
			else
			{
				if (!Update())
				{
					throw new DRARIVELException("ExternalEventConfigItem.PropertiesModified: Unable to update ExternalEvent, check for duplicate name");
				}
			}
		}

		public override Item GetParent()
		{
			return _parent;
		}

		/// <summary>
		/// Determines if an external event can be properly added.
		/// This will return a false if the name can not be applied such as for instance having the same name as an existing event
		/// </summary>
		/// <param name="name">The name that is validated for use when adding an external event</param>
		/// <returns>True if it is properly to add the external event using this name, false if not allowed</returns>
		public bool IsValidName(string name)
		{
			return
				!string.IsNullOrWhiteSpace(name)
				&& name.Length <= 256
				&& !AlreadyExists(name);
		}

		/// <summary>
		/// Name can be get, and set
		/// </summary>
		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");

				// Setting the current name again is a no-op, so it is not rejected as a duplicate
				// of itself by AlreadyExists.
				if (value.Equals(Name))
					return;

				if (!IsValidName(value))
				{
					throw new DRARIVELException("ExternalEventConfigItem.Name: Name not valid:" + value);
				}

				// The name is changed locally before Update. For an item not yet created, Update
				// logs and returns false, and the new name is applied only at Create.
				base.Name = value;
				Update();
			}
		}

		/// <summary>
		/// Created marks if a given item appears in the configuration at the server or not.
		/// </summary>
		public bool Created
		{
			get
			{
				return _created;
			}
		}

		/// <summary>
		/// Creates the ExternalEvent defined by this item object (at the server).
		/// </summary>
		/// <returns>True if successful.</returns>
		internal bool Create()
		{
			if (Created)
			{
				EnvironmentManager.Instance.Log(false, "Create new UserDefined event", "Internal inconsistency. Already created. Harmless, but consider adjusting caller code.");
				return true;
			}

			// The Guid is assigned here, so an item only gets a server identity once it is
			// created.
			FQID.ObjectId = Guid.NewGuid();

			string subtype = "UserDefined";
			// The key checked here is "Subtype", while the folder writes "SubType" for listed
			// events. Dictionary keys are case sensitive unless the dictionary says otherwise.
			if (Properties.ContainsKey("Subtype"))
			{
				subtype = Properties["Subtype"];
			}


			StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes.AddNewExternalEvent(FQID.ObjectId, Name, subtype);

			_created = true;
			return _created;
		}

		/// <summary>
		/// Deletes the ExternalEventConfigItem defined by this item object (at the server).
		/// </summary>
		internal void Delete()
		{
			if (!Created)
				return;

			StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes.Remove(FQID.ObjectId);
		}

		private bool AlreadyExists(string name)
		{
			// The comparison ignores case, so "Door" and "door" count as the same name. The
			// parent's children include this item itself once it has been added.
			return _parent.GetChildren().Exists(item => item.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// Updates the ExternalEventConfigItem defined by this item object (at the server).
		/// </summary>
		/// <returns>True if successful.</returns>
		private bool Update()
		{
			if (!Created)
			{
				EnvironmentManager.Instance.Log(false, "ExternalEvent.Update", "Internal inconsistency. Not created. Harmless, but consider adjusting caller code.");
				return false;
			}

			EventType eventType = StaticApp.App.ServerManager.OfflineConfigurationManager.EventTypes[FQID.ObjectId];
			if (eventType == null)
			{
				EnvironmentManager.Instance.Log(false, "ExternalEvent.Update", "Internal inconsistency. Can't find user-defined event.");
				return false;
			}

			// The definition is rebuilt from scratch on every update. Only the name changes; the
			// ID, subtype and built-in flag come from the stored event type.
			EventDefinition ed = new EventDefinition(
			   eventType.ID,
			   Name,
			   Name,
			   string.Empty,
			   string.Empty,
			   string.Empty,
			   EventGeneratorType.External.ToString(),
			   eventType.GeneratorSubtype,
			   string.Empty,
			   string.Empty,
			   EventGeneratorType.External.ToString(),
			   EventSource.FilterTypes.None,
			   true,
			   eventType.BuiltIn,
				eventType.ID);


			eventType.Name = Name;
			eventType.Definition = ed;

			return true;
		}
	}

	/// <summary>
	///   Folder item used for grouping purposes, e.g. "Matrix" contains <see cref="MgtServerItem" />
	///   items for matrix recipients.
	/// </summary>
	public class MatrixFolderItem : Item
	{
		/// <summary>
		///   Constructor.
		/// </summary>
		/// <param name="serverId">An identification of the MeltaLio Management Server this item belongs to.</param>
		/// <param name="name">Name to be displayed in the Management Application tree.</param>
		/// <param name="configurationManager">An instance of the configuration manager holding the information</param>
		public MatrixFolderItem(ServerId serverId, string name, ConfigurationManager configurationManager)
			: base(new FQID(serverId, serverId.Id, Kind.Matrix, FolderType.SubFolder, Kind.Matrix), name)
		{
			SetChildren(BuildChildren(configurationManager));
		}

		private List<Item> BuildChildren(ConfigurationManager configurationManager)
		{
			List<Item> items = new List<Item>();

			foreach (MatrixView matrix in configurationManager.MatrixViews.Values)
			{
				items.Add(new MgtServerItem(
							 new FQID(FQID.ServerId, FQID.ServerId.Id, matrix.IDMatrix, FolderType.No, Kind.Matrix),
							 matrix.Name));
			}

			return items;
		}

		public override Item GetParent()
		{
			return Configuration.Instance.GetItem(FQID.ServerId, FQID.ServerId.Id, Kind.Server);
		}

	}

	/// <summary>
	///   Folder item used for grouping purposes, e.g. "Time Profiles" contains <see cref="Item" />
	///   items for time profiles.
	/// </summary>
	public class TimeProfileFolderItem : Item
	{
		/// <summary>
		/// Creates an instance of the class.
		/// </summary>
		/// <param name="serverId">An identification of the MeltaLio Management Server this item belongs to.</param>
		/// <param name="name">Name to be displayed in the Management Application tree.</param>
		public TimeProfileFolderItem(ServerId serverId, string name)
			: base(new FQID(serverId, serverId.Id, Kind.TimeProfile, FolderType.SubFolder, Kind.TimeProfile), name)
		{
			SetChildren(BuildChildren());
		}

		private List<Item> BuildChildren()
		{
			List<Item> items = new List<Item>();

			foreach (TimeProfile timeProfile in StaticApp.App.VmoClient.ManagementServer.TimeProfiles)
			{
				items.Add(new Item(
							 new FQID(FQID.ServerId, FQID.ServerId.Id, timeProfile.Id, FolderType.No, Kind.TimeProfile),
							 timeProfile.Name));
			}

			return items;
		}
	}

	/// <summary>
	///   Folder item used for grouping purposes, e.g. "Roles" contains <see cref="RoleItem" />
	///   items for different user roles.
	/// </summary>
	public class RoleFolderItem : Item
	{
		public RoleFolderItem(ServerId serverId, string name)
			: base(new FQID(serverId, serverId.Id, Kind.Role, FolderType.SubFolder, Kind.Role), name)
		{
			BuildChildren();
		}

		private void BuildChildren()
		{
			if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
			{
				XPCOEnvironmentManager.ControlOnUI.Invoke(new MethodInvoker(BuildChildren));
				return;
			}

			List<Item> items = new List<Item>();
			foreach (Role role in StaticApp.App.VmoClient.ManagementServer.SecuritySection.Roles)
			{
				Item item = new RoleItem(FQID.ServerId, role.Name, role);
				item.Properties["Description"] = role.Description;
				item.Properties["SID"] = role.Id.ToString();
				item.Properties["DomainAccountName"] = role.DomainAccountName;
				item.Properties["Type"] = role.RoleType.ToString();
				items.Add(item);
			}
			SetChildren(items);
		}

		public override Item GetParent()
		{
			return Configuration.Instance.GetItem(FQID.ServerId, FQID.ServerId.Id, Kind.Server);
		}
	}

	/// <summary>
	///   Folder item used for showing a specific role, "Everyone" using all 'active users' including the ones that belong to windows groups'.
	/// </summary>
	public class RoleItem : Item
	{
		public RoleItem(ServerId serverId, string name, Role XPCORole)
			: base(new FQID(serverId, serverId.Id, XPCORole.Id, FolderType.SubFolder, Kind.Role), name)
		{
			BuildChildren(XPCORole);
		}

		private void BuildChildren(Role XPCORole)
		{
			if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
			{
				// Control.Invoke needs the argument array to pass the role to the delegate on the
				// UI thread.
				XPCOEnvironmentManager.ControlOnUI.Invoke(new MethodWithRoleDelegate(BuildChildren), new object[] { XPCORole });
				return;
			}

			List<Item> items = new List<Item>();
			foreach (Identity i in XPCORole.EnumMembers())
			{
				Item item = new Item(FQID.ServerId, i.DisplayName, FolderType.No, Kind.User);
				// Members are identified by their SID string rather than a Guid, because
				// identities such as Windows accounts and groups have no Guid of their own.
				item.FQID.ObjectIdString = i.Sid;
				item.Properties["SID"] = i.Sid;
				item.Properties["DomainAccountName"] = i.DomainAccountName;
				item.Properties["Type"] = i.Type.ToString();
				items.Add(item);
			}

			SetChildren(items);
		}

		private delegate void MethodWithRoleDelegate(Role XPCORole);
	}

	/// <summary>
	///   Folder item containing all hardware items for a MeltaLio Corporate recording server.
	/// </summary>
	public class HardwareFolderItem : Item
	{
		private Image _icon;
		private Guid _id;

		public HardwareFolderItem(ServerId serverId, string name)
			: base(new FQID(serverId, serverId.Id, Kind.Hardware, FolderType.SubFolder, Kind.Hardware), name)
		{
			_id = serverId.Id;
			// The children are built in the constructor and not on demand, so the hardware count
			// is available right away. The icon is set after this call.
			BuildChildren(); // build children instantly, so HW driver counter works
			_icon = VideoOS.Platform.UI.Util.ImageList.Images[VideoOS.Platform.UI.Util.HardwareIx];
		}

		private void BuildChildren()
		{
			if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
			{
				XPCOEnvironmentManager.ControlOnUI.Invoke(new MethodInvoker(BuildChildren));
				return;
			}

			List<Item> items = new List<Item>();
			// If the recorder is unknown, the folder gets an empty child list rather than
			// throwing.
			if (StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders.Contains(_id))
				foreach (IPHardware h in StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders[_id].Hardware)
					items.Add(new HardwareItem(h));
			SetChildren(items);
		}

		public override Item GetParent()
		{
			return Configuration.Instance.GetItem(FQID.ServerId, FQID.ServerId.Id, Kind.Server);
		}

		public override Image Icon
		{
			get { return _icon; }
			// The base class may assign the icon, so the setter stores the value instead of
			// ignoring it.
			set
			{
				// if we get called from the base class..
				_icon = value;
			}
		}
	}
}
