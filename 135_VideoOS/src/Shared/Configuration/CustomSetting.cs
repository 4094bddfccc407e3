using System;
using System.Globalization;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Summary description for CustomSetting.
	/// </summary>
	public class CustomSetting : ICollectionSort
	{
		ConfigurationManager _configurationManager;
		VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.CustomSettingsRow _datarow;
		public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.CustomSettingsRow DataRow
		{
			get { return _datarow; }
		}
		/// <summary>
		/// Get/Set the IDCustomSetting property
		/// </summary>
		public Guid IDCustomSetting
		{
			get{ return new Guid(_datarow.IDCustomSetting);}
			set{ _datarow.IDCustomSetting = value.ToString();}
		}

		/// <summary>
		/// Get/Set the owner SID property
		/// </summary>
		public string OwnerSid
		{
			get{ return _datarow.OwnerSID;}
			set{ _datarow.OwnerSID = value;}
		}

		/// <summary>
		/// Get/Set the DataVersion property
		/// </summary>
		public int DataVersion
		{
			get{ return _datarow.DataVersion;}
			set{ _datarow.DataVersion = value;}
		}		

		/// <summary>
		/// Get/Set the SettingDataXml property
		/// </summary>
		public string SettingDataXml
		{
			get{ return _datarow.SettingDataXml;}
			set{ _datarow.SettingDataXml = value;}
		}		
    
		/// <summary>
		/// Get/Set the ModifiedDate property
		/// </summary>
		public DateTime ModifiedDate
		{
			get{ return _datarow.ModifiedDate;}
			set{ _datarow.ModifiedDate = value;}
		}		

		/// <summary>
		/// Get/Set the ModifiedUser property
		/// </summary>
		public string ModifiedUser
		{
			get{ return _datarow.ModifiedUser;}
			set{ _datarow.ModifiedUser = value;}
		}
		#region ICollectionSort Members

		/// <summary>
		/// Returns the DataVersion.
		/// Type: integer
		/// </summary>
		public string DisplaySortKey
		{
			// The version is formatted with invariant culture, so sorting is by text: 10 comes
			// before 9.
			get {return DataVersion.ToString(CultureInfo.InvariantCulture);}
		}

		#endregion
		
		/// <summary>
		/// A setting made this way has no configuration manager.
		/// </summary>
		public CustomSetting(DataSet.ConfigurationDataSet.CustomSettingsRow row)
		{
			_configurationManager = null;
			_datarow = row;
		}

		public CustomSetting(ConfigurationManager manager, DataSet.ConfigurationDataSet.CustomSettingsRow row)
		{
			_configurationManager = manager;
			_datarow = row;
		}
	}
}
