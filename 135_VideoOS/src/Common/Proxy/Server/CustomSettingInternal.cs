using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Shared;

namespace VideoOS.Common.Proxy.Server
{
	/// <summary>
	/// internal object - do not reference
	/// </summary>
	[Serializable]
	public class CustomSettingInternalData : VideoOS.Shared.ServerAPI.WCF.Interface.ICustomSettingData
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

		/// <summary>
		/// The XML text read as a document; null when there is none.
		/// </summary>
		System.Xml.XmlNode VideoOS.Shared.ServerAPI.WCF.Interface.ICustomSettingData.CustomSettingDataXml
		{
			get
			{
				if (string.IsNullOrEmpty(_customSettingDataXml))
					return null;
				System.Xml.XmlDocument document = new System.Xml.XmlDocument();
				document.XmlResolver = null;
				document.LoadXml(_customSettingDataXml);
				return document;
			}
		}
	}
	
	/// <summary>
	/// internal object - do not reference
	/// </summary>
	[Serializable]
	public class CustomSettingInternal : VideoOS.Shared.ServerAPI.WCF.Interface.ICustomSetting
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

		VideoOS.Shared.ServerAPI.WCF.Interface.ICustomSettingInfo VideoOS.Shared.ServerAPI.WCF.Interface.ICustomSetting.CustomSettingInfo
		{
			get { return _customSettingInfo; }
		}

		VideoOS.Shared.ServerAPI.WCF.Interface.ICustomSettingData VideoOS.Shared.ServerAPI.WCF.Interface.ICustomSetting.CustomSettingData
		{
			get { return _customSettingData; }
		}
	}
}
