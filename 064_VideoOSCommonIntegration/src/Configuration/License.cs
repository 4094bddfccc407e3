/*
 * Wraps one licence row of the configuration data set, exposing its ID as a Guid and its text as
 * either a string or UTF-16 bytes. Refresh reloads the row through the manager's data loader and
 * overwrites the local values in place, leaving the row Unchanged.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Text;

namespace VideoOS.Common.Integration.Configuration
{
    public class License
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.LicenseRow _datarow;

        public License(ConfigurationManager configurationManager, ConfigurationDataSet.LicenseRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        public ConfigurationDataSet.LicenseRow DataRow
        {
            [DebuggerStepThrough]
            get { return _datarow; }
        }

        public Guid IDLicense
        {
            [DebuggerStepThrough]
            get { return new Guid(_datarow.IDLicense); }
            [DebuggerStepThrough]
            set { _datarow.IDLicense = value.ToString(); }
        }

        public string Data
        {
            [DebuggerStepThrough]
            get { return _datarow.Data; }
            [DebuggerStepThrough]
            set { _datarow.Data = value; }
        }

        public bool HasData
        {
            // Returns false for both a null and an empty string.
            get { return !string.IsNullOrEmpty(_datarow.Data); }
        }

        public string DataAsString
        {
            get { return _datarow.Data; }
            set { _datarow.Data = value; }
        }

        /// <summary>
        /// The licence as the licence loader reads and stores it: its text in UTF-16.
        /// </summary>
        public byte[] DataAsBytes
        {
            // Encoding.Unicode is UTF-16 little-endian, so the text "AB" becomes the four bytes 41
            // 00 42 00. A null text gives null rather than an empty array.
            get { return _datarow.Data == null ? null : Encoding.Unicode.GetBytes(_datarow.Data); }
            set { _datarow.Data = ToText(value); }
        }

        internal static string ToText(byte[] data)
        {
            // This is the inverse of DataAsBytes and maps null to null. Licenses relies on it for
            // its byte overloads.
            return data == null ? null : Encoding.Unicode.GetString(data);
        }

        public DateTime LastModified
        {
            [DebuggerStepThrough]
            get { return _datarow.LastModified; }
            [DebuggerStepThrough]
            set { _datarow.LastModified = value; }
        }

        public void Refresh()
        {
            using(ConfigurationDataSet refreshed = _configurationManager.dataLoader.GetLicenseByLicenseId(IDLicense))
            {
                // BeginLoadData suspends notifications, index upkeep and constraints on the table
                // while the row is overwritten, and EndLoadData restores them. The manager's event
                // handling is switched off for the same span.
                _datarow.Table.BeginLoadData();
                _configurationManager.DisableEventHandling = true;                
                foreach(ConfigurationDataSet.LicenseRow row in refreshed.License.Rows)
                {
                    // Both rows hold the ID as GUID text, so the IDs are compared as strings
                    // ignoring case. Only the first match is copied, and if nothing matches the
                    // local row stays as it was.
                    if (String.Equals(_datarow.IDLicense, row.IDLicense, StringComparison.OrdinalIgnoreCase))
                    {
                        _datarow.ItemArray = row.ItemArray;
                        // AcceptChanges makes the copied values the row's original values, so the
                        // refresh itself does not appear as a pending change.
                        _datarow.AcceptChanges();
                        break;
                    }                    
                }                
                _configurationManager.DisableEventHandling = false;
                _datarow.Table.EndLoadData();
            } 
        }
    }
}
