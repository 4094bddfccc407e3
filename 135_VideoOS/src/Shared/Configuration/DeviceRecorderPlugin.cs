/*
 * Wraps one recorder-plugin-to-device data row as a typed object. Each property reads or writes a
 * column of that row directly, so every set lands in the shared configuration dataset at once. The
 * device and plugin IDs are stored as strings and converted to and from Guid on each access.
 */
using System;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Summary description for DeviceRecorderPlugin.
	/// </summary>
	public class DeviceRecorderPlugin
	{
		ConfigurationManager _configurationManager;
		VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RecorderPluginDeviceRow _datarow;

		public DeviceRecorderPlugin(ConfigurationManager configurationManager, VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RecorderPluginDeviceRow row)
		{
			_configurationManager = configurationManager;
			_datarow = row;
		}

		public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RecorderPluginDeviceRow DataRow
		{
			get
			{
				return _datarow;
			}
		}


		public int ProcessOrder
		{
			get
			{
				return _datarow.ProcessOrder;
			}
			set
			{
				_datarow.ProcessOrder = value;
			}
		}
		
		public Guid IDDevice
		{
			// The column holds a Guid string, and the Guid constructor throws if the stored text
			// cannot be parsed.
			get{ return new Guid(_datarow.IDDevice); }
			set{ _datarow.IDDevice = value.ToString(); }
		}

		public Guid IDRecorderPlugin
		{
			get{ return new Guid(_datarow.IDRecorderPlugin); }
			set{ _datarow.IDRecorderPlugin = value.ToString(); }
		}

		public bool Enabled
		{
			get{ return _datarow.Enabled;}
			set{ _datarow.Enabled = value; }
		}
		
		public string Settings
		{
			get{ return _datarow.Settings; }
			set{ _datarow.Settings = value; }
		}
		
		public string UISettings
		{
			get{ return _datarow.UISettings; }
			set{ _datarow.UISettings = value; }
		}

		public string Definition
		{
			get{ return _datarow.Definition; }
			set{ _datarow.Definition = value; }
		}

		public RecorderPlugin RecorderPlugin
		{
			// Looked up on each call by the stored plugin ID in the manager's RecorderPlugins
			// collection, so it needs a non-null manager.
			get {return _configurationManager.RecorderPlugins[new Guid(_datarow.IDRecorderPlugin)];}
		}
	}
}
