/*
 * Wraps one typed CustomSettings row of the configuration dataset and exposes its columns as
 * properties that read and write the row directly, so every change lands in the dataset. A
 * combined key of setting id and owner SID serves as ID and is what the collection indexer looks
 * up.
 */
using System;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Summary description for CustomSetting.
    /// </summary>
    public class CustomSetting : IConfigurationItemString, IConfigurationItemRow
    {
        public static string Key(string idCustomSetting, string ownerSid)
        {
            if (idCustomSetting == null)
                throw new ArgumentNullException("idCustomSetting");
            if (ownerSid == null)
                throw new ArgumentNullException("ownerSid");
            // The id is used as given, while the SID is trimmed; the whole key is upper-cased so
            // lookups ignore case, e.g. "ab" and " s1 " give "ABS1".
            return (idCustomSetting + ownerSid.Trim()).ToUpperInvariant();
        }

        public static string Key(Guid idCustomSetting, string ownerSid)
        {
            // Guid.ToString gives lower-case hex, which Key upper-cases, so this matches the row's
            // ID however its stored string is cased.
            return Key(idCustomSetting.ToString(), ownerSid);
        }

        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.CustomSettingsRow _datarow;

        public System.Data.DataRow DataRow
        {
            get { return _datarow; }
        }

        public string ID
        {
            get
            {
                return Key(_datarow.IDCustomSetting, _datarow.OwnerSID);
            }
        }

        public Guid IDCustomSetting
        {
            get
            {
                // Parses the stored string, so a row whose id is not GUID-formatted throws here.
                return new Guid(_datarow.IDCustomSetting);
            }
            set { _datarow.IDCustomSetting = value.ToString(); }
        }

        public string OwnerSid
        {
            get { return _datarow.OwnerSID; }
            set { _datarow.OwnerSID = value; }
        }

        public int DataVersion
        {
            get { return _datarow.DataVersion; }
            set { _datarow.DataVersion = value; }
        }

        public string SettingDataXml
        {
            get { return _datarow.SettingDataXml; }
            set { _datarow.SettingDataXml = value; }
        }

        public DateTime ModifiedDate
        {
            get { return _datarow.ModifiedDate; }
            set { _datarow.ModifiedDate = value; }
        }

        public string ModifiedUser
        {
            get { return _datarow.ModifiedUser; }
            set { _datarow.ModifiedUser = value; }
        }

        /// <summary>
        /// Gets the string representing sort key (and display for debug)
        /// </summary>
        public string DisplaySortKey
        {
            get
            {
                // Formats with the invariant culture so the sort key text does not vary with the
                // machine's locale.
                return DataVersion.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        public CustomSetting(ConfigurationManager manager, ConfigurationDataSet.CustomSettingsRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }
    }
}
