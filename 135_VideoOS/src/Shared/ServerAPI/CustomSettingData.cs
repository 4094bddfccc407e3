/*
 * Carries a custom setting's data version together with its XML payload. Values are copied from an
 * ICustomSettingData or set after the parameterless constructor.
 */
using System;
using VideoOS.Shared.ServerAPI.WCF.Interface;
using System.Xml;
using System.Xml.Serialization;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// CustomSettings Data
    /// </summary>
    public class CustomSettingData
    {
        #region Wrapped properties
        /// <summary>
        /// CustomSettings Data version, used by the CustomSettings API to check if the current data are up to date.
        /// </summary>
        public int DataVersion { get; set; }
        /// <summary>
        /// CustomSettings Data in form of an XmlNode. It contains settings of the CustomSettings, which will normally will be some kind of a Key/Value pairs and values.
        /// </summary>
        public XmlNode CustomSettingDataXml { get; set; }        
        #endregion



        #region Constructors
        /// <summary>
        /// Creates a CustomSettingData configuration
        /// </summary>
        /// <param name="customSettingData">Object to extract Id and changing CustomSetting configurations from</param>
        public CustomSettingData(ICustomSettingData customSettingData)
        {
            // The version number is copied as is; this class does no comparison or validation of
            // it.
            DataVersion = customSettingData.DataVersion;
            // Only the reference is copied, so this object and the source share one XmlNode, and
            // edits made to the node through either are seen by both.
            CustomSettingDataXml = customSettingData.CustomSettingDataXml;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomSettingData() { }
        #endregion
    }
}
