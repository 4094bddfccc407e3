/*
 * Pairs a custom setting's descriptive info with its data, each copied into its own object. Both
 * properties are marked for XML serialization under a fixed namespace. The parameterless
 * constructor lets a serializer create an empty instance and fill it.
 */
using System;
using VideoOS.Shared.ServerAPI.WCF.Interface;
using System.Xml.Serialization;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Custom settings. Information and data for a setting that was added by e.g. a plugin to the configuration.
    /// </summary>
    public class CustomSetting
    {
        #region Wrapped properties
        /// <summary>
        /// CustomSetting info containing information about the CustomSetting.
        /// </summary>
        [XmlElement(Namespace = @"http://videoos.net/2/MeltaLioCSServerCommand")]
        public CustomSettingInfo CustomSettingInfo { get; set; }
        /// <summary>
        /// CustomSetting data with settings
        /// </summary>
        [XmlElement(Namespace = @"http://videoos.net/2/MeltaLioCSServerCommand")]
        public CustomSettingData CustomSettingData { get; set; }

        #endregion



        #region Constructors
        /// <summary>
        /// Creates a CustomSetting configuration
        /// </summary>
        /// <param name="customSetting">Object to extract Id and changing CustomSetting configurations from</param>
        public CustomSetting(ICustomSetting customSetting)
        {
            // Both parts are converted through their own constructors, which read members of the
            // parts. So customSetting and both of its parts must be non-null, or a
            // NullReferenceException is thrown.
            CustomSettingInfo = new CustomSettingInfo(customSetting.CustomSettingInfo);
            CustomSettingData = new CustomSettingData(customSetting.CustomSettingData);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomSetting() { }
        #endregion
    }
}
