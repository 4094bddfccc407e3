/*
 * Holds the identifying and audit fields of a custom setting: its id, and when and by whom it was
 * last changed.
 */
using System;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// CustomSettings Info
    /// </summary>
    public class CustomSettingInfo
    {
        #region Wrapped properties
        /// <summary>
        /// Id of the CustomSetting
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Time of the latest modification
        /// </summary>
        public DateTime LastModifiedTime { get; set; }
        /// <summary>
        /// User who made the latest modification
        /// </summary>
        public string LastModifiedUser { get; set; }
        #endregion



        #region Constructors
        /// <summary>
        /// Creates a CustomSettingInfo
        /// </summary>
        /// <param name="customSettingInfo">Object to extract the CustomSetting information from</param>
        public CustomSettingInfo(ICustomSettingInfo customSettingInfo)
        {
            // Copies the three values once from the interface object, so later changes to the
            // source are not reflected. A null argument throws on this first read.
            Id = customSettingInfo.Id;
            LastModifiedTime = customSettingInfo.LastModifiedTime;
            LastModifiedUser = customSettingInfo.LastModifiedUser;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomSettingInfo() { }
        #endregion
    }
}
