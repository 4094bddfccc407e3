using System;
using VideoOS.Common.Integration;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Collection of all hardware with an IP address (all recorders and all IP cameras)
	/// </summary>
	public class IPHardwareCollection : CollectionBase
	{
		/// <summary>
		/// Create IPHardwareCollection (constructor only called by ConfigurationManager).
		/// </summary>
		/// <param name="manager">The manager.</param>
		public IPHardwareCollection(ConfigurationManager manager) : base(manager, manager.Dataset.Hardware, manager.IPHardwareGroups)
		{
		}

		/// <summary>
		/// Create IPHardwareCollection for one specific recorder.
		/// </summary>
		/// <param name="manager"></param>
		/// <param name="IDRecorder">Recorder.</param>
		public IPHardwareCollection(ConfigurationManager manager, Guid IDRecorder)
		{
			// This constructor skips the base constructor's setup and fills the fields by hand,
			// then loads only the hardware rows for one recorder.
			_configurationManager = manager;
			_table = _configurationManager.Dataset.Hardware;
			_groups = manager.IPHardwareGroups;

			System.Data.DataView dataView = new DataView(_configurationManager.Dataset.Hardware);
			// The filter matches the Guid's string form against the IDRecorder column.
			dataView.RowFilter = string.Format("IDRecorder='{0}'", IDRecorder);
			foreach (DataRowView row in dataView)
			{
				// Each matching row is added as an existing item.
				AddInternal(row.Row, false);
			}
		}

		/// <summary>
		/// Get IP Hardware with specific ID.
		/// </summary>
		public IPHardware this[Guid ID] { get { return base[ID] as IPHardware; } }

		/// <summary>
		/// Add an IP Hardware to the Management Server.
		/// </summary>
		/// <param name="IDHardware"></param>
		/// <param name="name"></param>
		/// <param name="description"></param>
		/// <param name="uri"></param>
		/// <param name="type"></param>
		/// <param name="loginId"></param>
		/// <param name="password"></param>
		/// <param name="recorder"></param>
		/// <param name="locked"></param>
		/// <param name="IDHardwareDriver"></param>
		/// <param name="definition"></param>
		/// <param name="settings"></param>
		/// <param name="eventSettings"></param>
		/// <param name="customSettings"></param>
		/// <param name="productId"></param>
		/// <returns></returns>
		public IPHardware Add(Guid IDHardware, string name, string description, Uri uri, string type, string loginId, string password, Recorder recorder, bool locked, Guid IDHardwareDriver, string definition, string settings, string eventSettings, string customSettings, string productId)
		{
			// The owning recorder's timestamp is updated first so it is marked as changed along
			// with the new hardware. A null recorder or uri throws here before any row is added.
			recorder.LastModified = DateTime.UtcNow;
			IPHardware hardware = Add(recorder.Hardware.AddNew(IDHardware, name, description, true, uri, loginId, password, IDHardwareDriver, definition, settings, eventSettings, productId, 0, null, customSettings, null, Definition.Subtypes.Standard).DataRow) as IPHardware;
			return hardware;
		}

		/// <summary>
		/// Create new instance.
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		protected override IConfigurationItem GetInstance(DataRow row)
		{ return new IPHardware(_configurationManager, row as ConfigurationDataSet.HardwareRow); }

		/// <summary>
		/// Remove.
		/// </summary>
		/// <param name="IDHardware">Removes group from all objects that are a member</param>
		public override void Remove(Guid IDHardware)
		{
			// An unknown ID is ignored.
			IPHardware hardware = this[IDHardware];
			if (hardware == null)
				return;
			// Devices are cleared before the hardware row is removed so that none are left
			// attached to removed hardware, and the recorder is marked as changed.
			hardware.Recorder.LastModified = DateTime.UtcNow;
			hardware.Devices.Clear();
			base.Remove(IDHardware);
		}
	}
}
