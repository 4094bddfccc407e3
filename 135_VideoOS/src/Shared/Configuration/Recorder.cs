using System;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Summary description for Recorder.
	/// </summary>
	public class Recorder : ICollectionSort, IConfigurationItemRow
	{
		private ConfigurationManager _configurationManager;
		private VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RecordersRow _datarow;
		private IPHardwareMembers _IPHardwareMembers;
		private RecorderPluginMembers _recorderPlugins;
		private RecorderHardwareDrivers _recorderHardwareDrivers;

		public Recorder(ConfigurationManager configurationManager, VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RecordersRow row)
		{
			_configurationManager = configurationManager;
			_datarow = row;
		}

		/// <summary>
		/// Gets the data row associated with this object.
		/// </summary>
		/// <value>Returns the DataRow</value>
		public System.Data.DataRow DataRow
		{
			get { return _datarow; }
		}

		/// <summary>
		/// Access/Update operation of ID property
		/// </summary>
		/// <value>Returns and Sets the Guid ID</value>
		public Guid ID
		{
			// The stored id must be valid Guid text, or the Guid constructor throws.
			get{ return new Guid(_datarow.IDRecorder);}
			set{ _datarow.IDRecorder = value.ToString();}
		}

		/// <summary>
		/// Access/Update operation of Name property
		/// </summary>
		/// <value>Returns and Sets the accociated name</value>
		public string Name
		{
			get{ return _datarow.Name;}
			set{ _datarow.Name = value;}
		}

		/// <summary>
		/// Access/Update operation of Description property
		/// </summary>
		/// <value>Returns and Sets the accociated description</value>
		public string Description
		{
			get{ return _datarow.Description;}
			set{ _datarow.Description = value;}
		}
		/// <summary>
		/// Access/Update operation of Enabled property
		/// </summary>
		/// <value>Returns and Sets the Enabled</value>
		public bool Enabled
		{
			get{ return _datarow.Enabled;}
			set{ _datarow.Enabled = value;}
		}

		/// <summary>
		/// Access/Update operation of HostName property
		/// </summary>
		/// <value>Returns and Sets the HostName</value>
		public string HostName
		{
			get{ return _datarow.HostName;}
			set{ _datarow.HostName = value;}
		}

		/// <summary>
		/// Access/Update operation of webServerUri property. Specifies URI to contact the associated Web Server.
		/// </summary>
		public Uri WebServerUri
		{
			// A new Uri is parsed on every read; the stored text must be an absolute URI.
			get{ return new Uri (_datarow.WebServerUri);}
			set{ _datarow.WebServerUri = value.AbsoluteUri;}
		}

		/// <summary>
		/// Access/Update operation of WebServerUriConfiguration property. Specifies configuration of URI associated with the web server.
		/// </summary>
		public string WebServerUriConfiguration
		{
			// A null column reads as an empty string, so callers never get null here.
			get{ return _datarow.IsWebServerUriConfigurationNull() ? String.Empty : _datarow.WebServerUriConfiguration;}
			set{ _datarow.WebServerUriConfiguration = value;}
		}

		/// <summary>
		/// Access the scan ranges for this recorder machine.
		/// </summary>
		public string ScanRanges
		{
			get{return _datarow.ScanRanges;}
			set{_datarow.ScanRanges = value;}
		}

		/// <summary>
		/// Access to the time zone name, as defined by the OS on the recorder machine.
		/// </summary>
		public string TimeZoneName
		{
			get{ return _datarow.TimeZoneName;}
			set{ _datarow.TimeZoneName = value;}
		}
	
		/// <summary>
		/// IP Hardware available for this recording server.
		/// </summary>
		public IPHardwareMembers IPHardwareMembers
		{
			get
			{
				// The member collections are created once per Recorder and then reused; each still
				// reads the tables on demand.
				if(_IPHardwareMembers == null)
				{
					_IPHardwareMembers = new IPHardwareMembers(_configurationManager, this);
				}
				// Return the super set
				return _IPHardwareMembers;
			}
		}

		/// <summary>
		/// Hardware drivers supported by this recording server.
		/// </summary>
		public RecorderHardwareDrivers RecorderHardwareDrivers
		{
			get
			{
				if(_recorderHardwareDrivers == null)
				{
					_recorderHardwareDrivers = new RecorderHardwareDrivers(_configurationManager,this);
				}
				return _recorderHardwareDrivers;
			}
		}

		public RecorderPluginMembers RecorderPlugins
		{
			get
			{
				if(_recorderPlugins == null)
				{
					_recorderPlugins = new RecorderPluginMembers(_configurationManager, this);
				}
				return _recorderPlugins;
			}
		}

		#region ICollectionSort Members
		/// <summary>
		/// Returns the Name.
		/// </summary>
		public string DisplaySortKey
		{
			// Sorting recorders in a list uses the name.
			get {return Name;}
		}
		#endregion

	}
}
