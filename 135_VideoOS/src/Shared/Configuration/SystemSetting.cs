/*
 * Wraps one system settings row of the configuration dataset, mapping its ID, name and value
 * columns to properties. The name is used as the sort key.
 */
using System;

using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Class that represent a system setting.
	/// </summary>
	public class SystemSetting : ICollectionSort
	{
		private ConfigurationManager				_manager;
		private ConfigurationDataSet.SystemSettingsRow	_datarow;

		/// <summary>
		/// The underlying dataset row.
		/// </summary>
		public ConfigurationDataSet.SystemSettingsRow	DataRow
		{
			get {return _datarow;}
		}
		/// <summary>ID of system setting.
		/// </summary>
		public Guid		ID
		{
			// The ID column holds text; reading parses it into a Guid, and writing stores
			// Guid.ToString().
			get {return new Guid(_datarow.IDSystemSetting);}
			set {_datarow.IDSystemSetting = value.ToString();}
		}
		/// <summary>Name of system setting.
		/// </summary>
		public string Name
		{
			get {return _datarow.Name;}
			set {_datarow.Name = value;}
		}
		/// <summary>Value of system setting.
		/// </summary>
		public string   Setting
		{
			get {return _datarow.Setting;}
			set {
				// Writes only when the value differs by ordinal string comparison, so assigning
				// the current value leaves the row untouched.
				if (_datarow.Setting != value)
				{
					_datarow.Setting = value;
				}
			}
		}
		/// <summary>
		/// The key that this object should be sorted by.
		/// </summary>
		public string DisplaySortKey
		{
			get {return Name;}
		}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="manager">The <see cref="ConfigurationManager">configuration manager</see> holding this system setting.</param>
		/// <param name="row">The underlying dataset row.</param>
		public SystemSetting(ConfigurationManager manager,ConfigurationDataSet.SystemSettingsRow row)
		{
			_manager = manager;
			_datarow = row;
		}
	}
}
