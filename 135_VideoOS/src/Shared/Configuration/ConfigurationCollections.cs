using System;
using System.Data;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
    /// <summary>
    /// The instance of the Recorder Hardware driver.
    /// </summary>
    public class RecorderHardwareDriver : ICollectionSort
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.HardwareDriverRecorderRow _datarow;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="configurationManager"></param>
        /// <param name="row"></param>
        public RecorderHardwareDriver(ConfigurationManager configurationManager, ConfigurationDataSet.HardwareDriverRecorderRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        /// <summary>
        /// Internal data structure. Clients should not use.
        /// </summary>
        public ConfigurationDataSet.HardwareDriverRecorderRow DataRow
        {
            get { return _datarow; }
        }

        /// <summary>
        /// The hardware driver ID.
        /// </summary>
        public Guid IDHardwareDriver
        {
			// The row stores the ID as a string; the getter parses it each time and throws when
			// the text is not a GUID.
			get { return new Guid(_datarow.IDHardwareDriver); }
			set { _datarow.IDHardwareDriver = value.ToString(); }
        }

        /// <summary>
        /// The recorder ID.
        /// </summary>
        public Guid IDRecorder
        {
			get { return new Guid(_datarow.IDRecorder); }
			set { _datarow.IDRecorder = value.ToString(); }
        }

        /// <summary>
        /// GroupSortKey interface implementation. Clients should not use.
        /// </summary>
        string ICollectionSort.DisplaySortKey
        {
            get { return _datarow.ClassName; }
        }

        /// <summary>
        /// The name of the class.
        /// </summary>
        public string ClassName
        {
            get { return _datarow.ClassName; }
			set { _datarow.ClassName = value; }
        }

        /// <summary>
        /// The name of the assembly.
        /// </summary>
        public string AssemblyFile
        {
            get { return _datarow.AssemblyFile; }
			set { _datarow.AssemblyFile = value; }
        }

        /// <summary>
        /// The definition of the driver. This is a free form xml block used by the driver to discribe the hardware added to the system. The driver will supply the factory script with this information to create the hardware.
        /// </summary>
        public string Definition
        {
            get { return _datarow.Definition; }
			set { _datarow.Definition = value; }
        }
    }

    /// <summary>
    /// Defines the recorder cameras (or devices) assigned to a specific recorder group.
    /// </summary>
    public class RecorderGroupMembers: GroupMembersBase
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="RecorderGroupMembers"/> class.
		/// </summary>
		/// <param name="manager">Configuration manager</param>
		/// <param name="group">Recorder group instance.</param>
        public RecorderGroupMembers(ConfigurationManager manager, IConfigurationGroup group): base(group, manager.Recorders, manager.Dataset.RecorderGroupMembers, "IDRecorderGroup", "IDRecorder")
        {
        }
    }

    /// <summary>
    /// A recorder group holds recorders. The recorders are ordered in a tree structure. The collection <see cref="ConfigurationManager.RecorderGroups"/> holds all of the recorder groups.
    /// </summary>
    public class RecorderGroup: GroupBase
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="RecorderGroup"/> class.
		/// </summary>
		/// <param name="configurationManager">Configuration manager</param>
		/// <param name="row">Configuration data set row for the instance.</param>
		public RecorderGroup(ConfigurationManager configurationManager, DataRow row)
			: base(configurationManager, row, configurationManager.RecorderGroups, "IDRecorderGroup", "IDParentRecorderGroup")
		{
		}

		#region implementation of abstract methods

		/// <summary>
		/// Gets the instance members.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <returns></returns>
		protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
		{
			return new RecorderGroupMembers(manager, this);
		}

		/// <summary>
		/// Gets the array.
		/// </summary>
		/// <param name="count">The count.</param>
		/// <returns></returns>
		protected override IConfigurationItem[] GetArray(int count)
		{
			return new Recorder[count];
		}

		/// <summary>
		/// Gets the group array.
		/// </summary>
		/// <param name="count">The count.</param>
		/// <returns></returns>
        protected override IConfigurationGroup[] GetGroupArray(int count)
        {
            return new RecorderGroup[count];
        }

		/// <summary>
		/// Gets the group instance.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
		{
			return new RecorderGroup(manager, row);
		}

		#endregion
    }

    /// <summary>
    /// This is the devices connected to a patrolling profile group.
    /// </summary>
    public class PatrollingProfileGroup: GroupBase
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="PatrollingProfileGroup"/> class.
		/// </summary>
		/// <param name="configurationManager">Configuration manager</param>
		/// <param name="row">Configuration data set row for the instance.</param>
		public PatrollingProfileGroup(ConfigurationManager configurationManager, DataRow row)
			: base(configurationManager, row, configurationManager.PatrollingProfileGroups, "IDPatrollingProfileGroup", "IDParentPatrollingProfileGroup")
		{
		}

		#region implementation of abstract methods

		/// <summary>
		/// Gets the instance members.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <returns></returns>
		protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
		{
			return new PatrollingProfileGroupMembers(manager, this);
		}

		/// <summary>
		/// Gets the array.
		/// </summary>
		/// <param name="count">The count.</param>
		/// <returns></returns>
		protected override IConfigurationItem[] GetArray(int count)
		{
			return new PatrollingProfile[count];
		}

		/// <summary>
		/// Gets the group array.
		/// </summary>
		/// <param name="count">The count.</param>
		/// <returns></returns>
        protected override IConfigurationGroup[] GetGroupArray(int count)
        {
            return new PatrollingProfileGroup[count];
        }

		/// <summary>
		/// Gets the group instance.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
		{
			return new PatrollingProfileGroup(manager, row);
		}

		#endregion
    }

	/// <summary>
	/// IP Hardware members collection.
	/// </summary>
	public class IPHardwareMembers : MembersBase
	{
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.HardwareDataTable _table;
		private Recorder _recorder;

		/// <summary>
		/// Internal constructor. Do not use!!!
		/// </summary>
		public IPHardwareMembers()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="IPHardwareMembers"/> class.
		/// </summary>
		/// <param name="manager">Configuration manager</param>
		/// <param name="recorder">The recorder.</param>
		public IPHardwareMembers(ConfigurationManager manager, Recorder recorder)
		{
			_configurationManager = manager;
			_table = _configurationManager.Dataset.Hardware;
			_recorder = recorder;
		}

		#region protected overrides

		/// <summary>
		/// Builds a dictionary by reading the database.
		/// </summary>
		/// <returns></returns>
		protected override System.Collections.Hashtable BuildDictionary()
		{
			System.Collections.Hashtable hashList = new System.Collections.Hashtable();
			DataView view = new DataView(_table);
			string filter = "IDRecorder='" + _recorder.ID + "'";
			view.RowFilter = filter;
			foreach (DataRowView row in view)
			{
				ConfigurationDataSet.HardwareRow recorderGroupMember = (ConfigurationDataSet.HardwareRow)row.Row;
				// Hardware rows with no matching entry in IPHardwareCollection are skipped instead
				// of failing.
				IPHardware i = _configurationManager.IPHardwareCollection[new Guid(recorderGroupMember.IDHardware)];
				if (i != null)
					hashList.Add(i.ID, i);
			}
			return hashList;
		}
		#endregion

		#region public members

		/// <summary>
		/// The members as a sorted collection.
		/// </summary>
		public System.Collections.ICollection ValuesByName
		{
			get
			{
				// The dictionary is rebuilt on every access, so each read reflects the current
				// table at the cost of a full scan.
				return Sort(BuildDictionary().Values);
			}
		}

		/// <summary>
		/// Adds the specified hardware to the recorder.
		/// </summary>
		/// <param name="hardware">The hardware.</param>
		public void Add(IPHardware hardware)
		{
			ConfigurationDataSet.HardwareRow hardwaredataset = _table.FindByIDHardware(hardware.ID.ToString());
			if (hardwaredataset != null)
			{
				hardwaredataset.IDRecorder = _recorder.ID.ToString();
			}
		}

		/// <summary>
		/// Check if the collection contains specific IP hardware.
		/// </summary>
		/// <param name="hardware">The hardware.</param>
		/// <returns></returns>
		public bool Contains(IPHardware hardware)
		{
			return BuildDictionary().ContainsKey(hardware.ID);
		}

		/// <summary>
		/// Check if the collection contains specific IP hardware.
		/// </summary>
		/// <param name="ID">The id.</param>
		/// <returns></returns>
		public bool Contains(Guid ID)
		{
			return BuildDictionary().ContainsKey(ID);
		}

		/// <summary>
		/// Remove a specific IP hardware from the recorder.
		/// </summary>
		/// <param name="hardware">The hardware.</param>
		public void Remove(IPHardware hardware)
		{
			ConfigurationDataSet.HardwareRow hardwareRow = _table.FindByIDHardware(hardware.ID.ToString());
			if (hardwareRow == null)
				return;

			_configurationManager.IPHardwareCollection.Remove(hardware.ID);
		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			// Rebuild dictionary.
			BuildDictionary();
			// Use Values to avoid sorting.
			foreach (IPHardware hardware in Values)
				Remove(hardware);
		}

		#endregion
	}

	/// <summary>
	/// AlertTypeGroup collection.
	/// </summary>
	public class AlertTypeGroups : GroupsBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AlertTypeGroups"/> class.
		/// </summary>
		/// <param name="manager">Configuration manager</param>
		public AlertTypeGroups(ConfigurationManager manager) : base(manager, manager.Dataset.AlertTypeGroups)
		{
		}

		#region implementation of abstract methods

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		protected override IConfigurationItem GetInstance(ConfigurationManager manager, DataRow row)
		{
			return new AlertTypeGroup(manager, row);
		}
		#endregion

		/// <summary>
		/// Add a new alert type group to the collection.
		/// </summary>
		/// <param name="ID">The id.</param>
		/// <param name="name">The name.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="description">The description.</param>
		/// <param name="builtIn">if set to <c>true</c> [built in].</param>
		/// <param name="autoInsertNew">if set to <c>true</c> [auto insert new].</param>
		/// <param name="isUserControlled">if set to <c>true</c> [is user controlled].</param>
		/// <returns></returns>
		public AlertTypeGroup Add(Guid ID, string name, AlertTypeGroup parent, string description, bool builtIn, bool autoInsertNew, bool isUserControlled)
		{
			// A null parent is stored as a null parent ID, which makes a root group.
			string parentID = parent == null ? null : parent.ID.ToString();
			AlertTypeGroup group = new AlertTypeGroup(_manager,
				_manager.Dataset.AlertTypeGroups.AddAlertTypeGroupsRow(DateTime.UtcNow, ID.ToString(), parentID, name, description, builtIn, autoInsertNew, isUserControlled));
            // Dictionary.Add throws on a duplicate ID, and this happens after the row has already
            // been added to the dataset.
            Dictionary.Add(group.ID, group);
			return group;
		}

		/// <summary>
		/// Gets the specific alert type group.
		/// </summary>
		/// <value></value>
		public AlertTypeGroup this[Guid ID]
		{
			get
			{
				// Call base class for efficient look up.
				// Cast result to desired type.
				return base[ID] as AlertTypeGroup;
			}
		}
	}

	/// <summary>
	/// The alert type group is a group of alert types.
	/// </summary>
	public class AlertTypeGroup : GroupBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AlertTypeGroup"/> class.
		/// </summary>
		/// <param name="configurationManager">Configuration manager</param>
		/// <param name="row">The row.</param>
		public AlertTypeGroup(ConfigurationManager configurationManager, DataRow row)
			: base(configurationManager, row, configurationManager.AlertTypeGroups, "IDAlertTypeGroup", "IDParentAlertTypeGroup")
		{
		}

		#region implementation of abstract methods

		/// <summary>
		/// Gets the instance members.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <returns></returns>
		protected override IConfigurationGroupMembers GetInstanceMembers(ConfigurationManager manager)
		{
			return new AlertTypeGroupMembers(manager, this);
		}

		/// <summary>
		/// Gets the array.
		/// </summary>
		/// <param name="count">The count.</param>
		/// <returns></returns>
		protected override IConfigurationItem[] GetArray(int count)
		{
			return new AlertType[count];
		}

		/// <summary>
		/// Gets the group array.
		/// </summary>
		/// <param name="count">The count.</param>
		/// <returns></returns>
		protected override IConfigurationGroup[] GetGroupArray(int count)
		{
			return new AlertTypeGroup[count];
		}

		/// <summary>
		/// Gets the group instance.
		/// </summary>
		/// <param name="manager">The manager.</param>
		/// <param name="row">The row.</param>
		/// <returns></returns>
		protected override IConfigurationGroup GetGroupInstance(ConfigurationManager manager, DataRow row)
		{
			return new AlertTypeGroup(manager, row);
		}

		#endregion
	}
}
