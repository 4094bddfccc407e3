using System;
using System.Data;
using System.Collections;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Represents a collection of IP Hardware configuration objects.
	/// </summary>
	public class IPHardwareCollection : CollectionBase
	{
		/// <summary>
		/// Create an IPHardwareCollection collection containing all hardware defined on the system represented by the manager argument.
		/// </summary>
		/// <param name="manager">The ConfigurationManager instance to search for IP Hardware.</param>
		public IPHardwareCollection(ConfigurationManager manager)
			: base(manager, (DataTable)manager.Dataset.Hardware, (GroupsBase)manager.IPHardwareGroups)
		{
		}

		/// <summary>
		/// Create an IPHardwareCollection collection containing all hardware defined on the specified recorder.
		/// </summary>
		/// <param name="manager">The ConfigurationManager instance where the recorder is defined.</param>
		/// <param name="IDRecorder">GUID identifying the Recorder.</param>
		public IPHardwareCollection(ConfigurationManager manager, Guid IDRecorder)
		{
			// This constructor bypasses the base constructor, so the fields are set by hand before
			// rows are added.
			_configurationManager = manager;
			_table = _configurationManager.Dataset.Hardware;
			_groups = manager.IPHardwareGroups;

			DataView _dataView = new DataView((DataTable)_configurationManager.Dataset.Hardware);
			// The GUID's string form holds no quote characters, so direct concatenation into the
			// filter expression is fine here.
			_dataView.RowFilter = "IDRecorder='" + IDRecorder.ToString() + "'";

			foreach (DataRowView row in _dataView)
				AddInternal(row.Row, false);
		}

		/// <summary>
		/// The hardware with a given GUID.
		/// </summary>
		public IPHardware this[Guid ID]
		{
			get { return base[ID] as IPHardware; }
		}

		/// <summary>
		/// Add a new IP Hardware configuration object with the provided properties.
		/// </summary>
		/// <param name="IDHardware">GUID identifying the new Hardware.</param>
		/// <param name="name">Name of the new Hardware.</param>
		/// <param name="description">Description of the new Hardware</param>
		/// <param name="uri">URL to hardware</param>
		/// <param name="type">Hardware type.</param>
		/// <param name="loginID">Login ID to the hardware (not the system!)</param>
		/// <param name="password">Password to the hardware (not the system!)</param>
		/// <param name="recorder">Recorder object</param>
		/// <param name="locked">Is the hardware locked</param>
		/// <param name="IDHardwareDriver">Identifies the type of Hardware Driver used for this hardware.</param>
		/// <param name="definition">Hardware driver defined text</param>
		/// <param name="settings">Hardware driver defined text</param>
		/// <param name="vendorProductID">Hardware driver product ID</param>
		/// <returns></returns>
		public IPHardware Add(Guid IDHardware,
									string name, string description,
									Uri uri, string type,
									string loginID, string password, Recorder recorder, 
									bool locked, Guid IDHardwareDriver,
									string definition, string settings, string vendorProductID)
		{
			// The row is stamped with the current UTC time, and the true argument is passed
			// between locked and definition. Add then wraps the row through GetInstance.
			return Add(_configurationManager.Dataset.Hardware.AddHardwareRow(DateTime.UtcNow,
													IDHardware.ToString(), IDHardwareDriver.ToString(),
													name, description,
													uri.ToString(), type,
													loginID, password, recorder.ID.ToString(), 
													locked, true,
													definition, settings, vendorProductID))
				as IPHardware;
		}

		/// <summary>
		/// Return a IP Hardware configuration object for a given data row.
		/// </summary>
		/// <param name="row">Underlying data row.</param>
		/// <returns></returns>
		public override IConfigurationItem GetInstance(DataRow row)
		{
			return new IPHardware(_configurationManager, row as VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.HardwareRow);
		}

		/// <summary>
		/// Remove the hardware object identified by the GUID.
		/// </summary>
		/// <param name="IDHardware">GUID to remove.</param>
		public override void Remove(Guid IDHardware)
		{
			// An unknown ID is ignored instead of throwing.
			if (this[IDHardware] == null)
				return;

			// Devices are removed first so no device rows are left pointing at deleted hardware.
			this[IDHardware].Devices.Clear();

			base.Remove(IDHardware);
		}
	}
}
