using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Shared;

namespace VideoOS.Common.Proxy.Server
{
	/// <summary>
	/// internal object - do not reference
	/// </summary>
	[Serializable]
	public class CustomSettingInternalData
	{
        /// <summary>
        /// Version number carried beside the custom setting XML.
        /// </summary>
        int _dataVersion;
        /// <summary>
        /// internal object - do not reference
        /// </summary>
        public int DataVersion
        {
            get { return _dataVersion; }
            set { _dataVersion = value; }
        }

		string _customSettingDataXml;
		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public string CustomSettingDataXml
		{
			get { return _customSettingDataXml; }
			set { _customSettingDataXml = value; }
		}
	}
	
	/// <summary>
	/// internal object - do not reference
	/// </summary>
	[Serializable]
	public class CustomSettingInternal
	{
		/// <summary>
		/// Pairs the setting's info with its data; either part may be null until set.
		/// </summary>
		CustomSettingInfo _customSettingInfo;
		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public CustomSettingInfo CustomSettingInfo
		{
			get {return _customSettingInfo;}
            set { _customSettingInfo = value; }
		}

		CustomSettingInternalData _customSettingData;
		/// <summary>
		/// internal object - do not reference
		/// </summary>
		public CustomSettingInternalData CustomSettingData
		{
			get { return _customSettingData; }
            set { _customSettingData = value; }
		}
	}
}
