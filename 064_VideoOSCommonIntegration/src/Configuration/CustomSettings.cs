using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Represents the CustomSettings table in the ConfigurationDataSet.
    /// </summary>
    public class CustomSettings : CollectionBaseString
    {
        public CustomSettings(ConfigurationManager manager)
            : base(manager, manager.Dataset.CustomSettings)
        {
        }

        /// <summary>
        /// Index on ID (not DataRowIndex)
        /// </summary>
        public new CustomSetting this[string id]
        {
            get
            {
                return base[id] as CustomSetting;
            }
        }

        /// <summary>
        /// Adds a new custom setting.
        /// </summary>
        public CustomSetting Add(Guid customSettingId, string ownerSid, int dataVersion,
                                 string settingDataXml,
                                 DateTime modifiedDate, string modifiedUser)
        {
            // The added date is always the current UTC time; the caller supplies the modified date
            // and user.
            return Add(_configurationManager.Dataset.CustomSettings.AddCustomSettingsRow(
                                                                                         DateTime.UtcNow, // Added date
                                                                                         customSettingId.ToString(),
                                                                                         ownerSid, dataVersion,
                                                                                         settingDataXml,
                                                                                         modifiedDate,
                                                                                         modifiedUser)
                           ) as CustomSetting;
        }

        /// <inheritdoc/>
        protected override IConfigurationItemString GetInstance(DataRow row)
        {
            // Wraps the row without copying it, so changes through the wrapper write straight to
            // the DataSet.
            return new CustomSetting(_configurationManager, row as ConfigurationDataSet.CustomSettingsRow);
        }

        /// <summary>
        /// Index this with the customSettingId and ownerSid.
        /// </summary>
        /// <param name="customSettingId">Custom BLOB ID</param>
        /// <param name="ownerSid">The SID of the user that made this data</param>
        public CustomSetting this[Guid customSettingId, string ownerSid]
        {
            // Normalized through CustomSetting.Key, so owner SID case and surrounding spaces do
            // not affect the lookup; a miss gives null through the "as" cast.
            get { return this[CustomSetting.Key(customSettingId, ownerSid)]; }
        }
    }
}
