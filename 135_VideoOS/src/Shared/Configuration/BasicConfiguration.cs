using System;
using System.Collections;
using System.Data;

using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Shared.Configuration
{
       #region Configuration related classes

	/// <summary>
	/// Rule collection over the Rules table; new rules are added with a fixed value of 100 as the
	/// last row field.
	/// </summary>
	public class Rules : CollectionBase
	{
		public Rules(ConfigurationManager manager) : base(manager, manager.Dataset.Rules, manager.RuleGroups)
		{
		}

		/// <summary>
		/// Get rule based on ID
		/// </summary>
		public Rule this[Guid ID] { get { return base[ID] as Rule; } }

		/// <summary>
		/// Add a rule
		/// </summary>
		/// <param name="IDRule"></param>
		/// <param name="name"></param>
		/// <param name="description"></param>
		/// <param name="ruleXML"></param>
		/// <param name="enabled"></param>
		/// <returns></returns>
		public Rule Add(Guid IDRule, string name, string description, string ruleXML, bool enabled)
		{
			return Add(_configurationManager.Dataset.Rules.AddRulesRow(DateTime.UtcNow, IDRule.ToString(), name, description, ruleXML, enabled, 100)) as Rule;
		}

		public override IConfigurationItem GetInstance(DataRow row)
		{
			return new Rule(_configurationManager, row as VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RulesRow);
		}
	}

	public class RuleGroup : GroupBase
	{
		public RuleGroup(ConfigurationManager configurationManager, DataRow row) : base(configurationManager, 
			row, configurationManager.RuleGroups, 
			"IDRuleGroup", 
			"IDParentRuleGroup")
		{
		}

		/// <summary>
		/// Get/create the configuration manager that manages the members in this group for all multiple inheritance.
		/// </summary>
		/// <param name="manager"></param>
		/// <returns></returns>
		protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
		{
			return new RuleGroupMembers(manager, this);
		}

		protected override IConfigurationItem[] GetArray(int count)
		{
			return new Rule[count];
		}

		protected override IConfigurationGroup[] GetGroupArray(int count)
		{
			return new RuleGroup[count];
		}

		protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
		{
			return new RuleGroup(manager, row);
		}
	}

	/// <summary>
	/// RegisteredDeviceType defines (primarily) the icons that will be used by default (but can be overriden for individual devices)
	/// for a given set (device type) of devices.
	/// </summary>
	public class RegisteredDeviceType
	{
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.RegisteredDeviceTypesRow _datarow;


		/// <summary>
		/// Construct a RegisteredDeviceType object (only available in the core system).
		/// </summary>
		/// <returns>RegisteredDeviceType object.  Instead of constructing, find the existing object in ConfigurationManager.RegisteredDeviceTypes</returns>
		public RegisteredDeviceType(ConfigurationManager configurationManager, ConfigurationDataSet.RegisteredDeviceTypesRow row)
		{
			_configurationManager = configurationManager;
			_datarow = row;
		}

		/// <summary>
		/// Get DataRow associated with RegisteredDeviceType
		/// </summary>
		public ConfigurationDataSet.RegisteredDeviceTypesRow DataRow { get { return _datarow; } }

		/// <summary>
		/// Get/Set the Device Type (Read Only after an object is created, trimmed MUST be unique).
		/// </summary>
		public string DeviceType 
		{
			get { return _datarow.DeviceType.Trim(); }
			set { _datarow.DeviceType = value.ToString(); }
		}

		/// <summary>
		/// Get/Set the Description.
		/// </summary>
		public string Description
		{
			get { return _datarow.Description; }
			set { _datarow.Description = value.ToString(); }
		}

		/// <summary>
		/// Get/set the Sort Order.
		/// </summary>
		public int SortOrder
		{
			get { return _datarow.SortOrder; }
			set { _datarow.SortOrder = value; }
		}

		/// <summary>
		/// Get/set the Primary Icon number (use index into image list from IconManager).
		/// </summary>
		public int PrimaryIconNumber
		{
			get { return _datarow.PrimaryIconNumber; }
			set { _datarow.PrimaryIconNumber = value; }
		}

		/// <summary>
		/// Is this device type a type of recording device (camera, microphone, etc)?
		/// </summary>
		public bool IsRecordingDevice
		{
			get { return _datarow.IsRecordingDevice; }
			set { _datarow.IsRecordingDevice = value; }
		}
	}

	/// <summary>
	/// Drivers of one recorder keyed by hardware driver id; adding an id already present throws.
	/// </summary>
	public class RecorderHardwareDrivers : DictionaryBase
	{
		private ConfigurationDataSet.HardwareDriverRecorderDataTable _table;
		private ConfigurationManager _configurationManager;
		private Recorder _recorder;

		public RecorderHardwareDrivers(ConfigurationManager manager, Recorder recorder)
		{
			_configurationManager = manager;
			_recorder = recorder;
			_table = _configurationManager.Dataset.HardwareDriverRecorder;
			string filterString = 
				string.Format("IDRecorder='{0}'",
				_recorder.ID);
			// The filter holds the recorder id as text, so only rows whose IDRecorder equals it
			// are loaded.
			DataRow [] rows = _configurationManager.Dataset.HardwareDriverRecorder.Select(filterString);
			foreach (DataRow dataRow in rows)
			{
				ConfigurationDataSet.HardwareDriverRecorderRow row = dataRow as ConfigurationDataSet.HardwareDriverRecorderRow;
				Add(row);
			}
		}

		public RecorderHardwareDriver this[Guid IDHardwareDriver]
		{
			get
			{
				return (RecorderHardwareDriver)Dictionary[IDHardwareDriver];
			}
		}
		
		public ICollection Keys
		{
			get { return Dictionary.Keys; }
		}

		public ICollection Values
		{
			get { return Dictionary.Values; }
		}

		public RecorderHardwareDriver Add(ConfigurationDataSet.HardwareDriverRecorderRow row)
		{
			RecorderHardwareDriver driver = new RecorderHardwareDriver(_configurationManager, row);
			Dictionary.Add(driver.IDHardwareDriver, driver);
			return driver;
		}
		public RecorderHardwareDriver Add(Guid IDHardwareDriver, 
			Guid IDRecorder, string className, string assemblyFile, string definition)
		{
			RecorderHardwareDriver driver = new RecorderHardwareDriver(_configurationManager, 
				_table.AddHardwareDriverRecorderRow(DateTime.UtcNow,
				IDHardwareDriver.ToString(),
				IDRecorder.ToString(),
				className,
				assemblyFile,
				definition));
			Dictionary.Add(driver.IDHardwareDriver, driver);
			return driver;
		}


		public bool Contains(Guid IDHardwareDriver)
		{
			return Dictionary.Contains(IDHardwareDriver);
		}

		public void Remove(Guid IDHardwareDriver)
		{
			// Removing an unknown id does nothing.
			if (this[IDHardwareDriver] == null)
				return;
			ConfigurationDataSet.HardwareDriverRecorderRow row = this[IDHardwareDriver].DataRow;
			// The dictionary entry goes before the row is deleted; the DataRow reference was taken
			// first.
			Dictionary.Remove(IDHardwareDriver);
			row.Delete();
		}

		public void Clear()
		{
			// Ids are copied first because removing entries while enumerating Values would
			// invalidate the enumerator.
			ArrayList list = new ArrayList();
			foreach (RecorderHardwareDriver driver in Values)
			{
				list.Add(driver.IDHardwareDriver);
			}
			foreach (Guid ID in list)
			{
				Remove(ID);
			}
		}
	}

	public class IPHardwareGroups : GroupsBase
	{
		public IPHardwareGroups(ConfigurationManager manager) : base(manager, manager.Dataset.HardwareGroups)
		{
		}

		protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
		{
			return new IPHardwareGroup(manager, row as ConfigurationDataSet.HardwareGroupsRow);
		}

		public IPHardwareGroup Add(Guid ID, string name, IPHardwareGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
		{
			// A null parent stores a null parent id, making the new group a root.
			string idRecorderGroup = parent == null ? null : parent.ID.ToString();
			IPHardwareGroup group = new IPHardwareGroup(_manager,
				_manager.Dataset.HardwareGroups.AddHardwareGroupsRow(DateTime.UtcNow, ID.ToString(), idRecorderGroup,
				name, description, builtIn, autoInsertNew, isUserControlled));

			Dictionary.Add(group.ID, group);
			return group;
		}

		/// <summary>
		/// Get IPHardwareEndpointgroup based on ID
		/// </summary>
		public IPHardwareGroup this[Guid ID] { get { return base[ID] as IPHardwareGroup; } }
	}


	/// <summary>
	/// Derived from IConfigurationGroupMembers, the class is meant to assist in providing 
	/// capability to iterate through all the members in a group and add or delete members.
	/// </summary>
	public class IPHardwareGroupMembers : GroupMembersBase
	{
		public IPHardwareGroupMembers(ConfigurationManager manager, IConfigurationGroup group) :
			base(group, manager.IPHardwareCollection, manager.Dataset.HardwareGroupMembers,
			"IDHardwareGroup",
			"IDHardware")
		{
		}
	}

	/// <summary>
	/// An Enterprise Server definition that can be used to connect an Enterprise Client to a localhost ES or a remote ES.
	/// </summary>
	public class EnterpriseServer : ICollectionSort
	{
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.EnterpriseServersRow _datarow;

		/// <summary>
		/// Get DataRow associated with EnterpriseServer
		/// </summary>
		public ConfigurationDataSet.EnterpriseServersRow DataRow { get { return _datarow; } }


		/// <summary>
		/// Get/Set the ID for the EnterpriseServer.
		/// </summary>
		public Guid IDEnterpriseServer
		{
			get { return new Guid(_datarow.IDEnterpriseServer); }
			set { _datarow.IDEnterpriseServer = value.ToString(); }
		}

		/// <summary>
		/// Get/Set the name.
		/// </summary>
		public string Name
		{
			get { return _datarow.Name; }
			set { _datarow.Name = value; }
		}

		/// <summary>
		/// Get/Set the address.
		/// </summary>
		public string Address
		{
			get { return _datarow.Address; }
			set { _datarow.Address = value; }
		}

		/// <summary>
		/// Get/Set the user name which is used when proliding credentials on connect.
		/// </summary>
		public string UserName
		{
			get { return _datarow.UserName; }
			set { _datarow.UserName = value; }
		}

		/// <summary>
		/// Get/Set the password which is used when proliding credentials on connect.
		/// </summary>
		public string Password
		{
			get { return _datarow.Password; }
			set { _datarow.Password = value; }
		}

		#region ICollectionSort Members

		public string DisplaySortKey
		{
			get
			{
				return Name;
			}
		}

		#endregion
		
		public EnterpriseServer(ConfigurationDataSet.EnterpriseServersRow row)
		{
			_configurationManager = null;
			this._datarow = row;
		}
		public EnterpriseServer(ConfigurationManager manager, ConfigurationDataSet.EnterpriseServersRow row)
		{
			_configurationManager = manager;
			this._datarow = row;
		}

	}

	public class DeviceGroups : GroupsBase
	{
		/// <summary>
		/// Get device group based on ID
		/// </summary>
		public DeviceGroup this[Guid ID] { get { return base[ID] as DeviceGroup; } }

		public DeviceGroups(ConfigurationManager manager) : base(manager, manager.Dataset.DeviceGroups)
		{
		}


		/// <summary>
		/// Construct a new DeviceGroupsManager.
		/// </summary>
		/// <param name="deviceType">
		/// The DeviceType this DeviceGroupsManager holds device DeviceGroups for.
		/// If deviceType==null, all types are included.
		/// Please note that this parameter is case insensitive.
		/// </param>
		public DeviceGroups(ConfigurationManager manager, string deviceType)
		{
			_manager = manager;
			_table = manager.Dataset.DeviceGroups;
			// An empty filter keeps every row, so a null deviceType loads all groups.
			DataView dataview = new DataView(_table);
			string filterString = string.Empty;
			if (deviceType != null)
			{
				// Single quotes are doubled so a type such as O'Neil stays one string literal in
				// the filter.
				filterString = string.Format("DeviceType='{0}'", deviceType.Replace("'", "''"));
			}
			dataview.RowFilter = filterString;
			foreach (DataRowView rowview in dataview)
			{
				Add(rowview.Row as ConfigurationDataSet.DeviceGroupsRow);
			}
		}

		/// <summary>
		/// Get sub-collection of Devicegroups with specific type
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public DeviceGroups Filter(string type)
		{
			return new VideoOS.Shared.Configuration.DeviceGroups(_manager, type);
		}

		public DeviceGroup Add(Guid ID, string name, string deviceType, DeviceGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
		{
			// A null parent stores a null parent id, making the new group a root.
			string idParentUserDefinedEventDeviceGroup = parent == null ? null : parent.ID.ToString();
			DeviceGroup deviceGroup = new DeviceGroup(_manager,
				_manager.Dataset.DeviceGroups.AddDeviceGroupsRow(DateTime.UtcNow, ID.ToString(), idParentUserDefinedEventDeviceGroup, 
				deviceType,
				name, description, builtIn, autoInsertNew, isUserControlled));

			Dictionary.Add(deviceGroup.ID, deviceGroup);
			return deviceGroup;
		}


		protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
		{
			return new DeviceGroup(manager, row as ConfigurationDataSet.DeviceGroupsRow);
		}

	}
    #endregion
}
