/*
 * Wraps one license row from the configuration dataset and reads and writes its ID and data fields
 * straight through to that row. The row stores the ID as a string, and the IDLicense property
 * converts it to and from a Guid.
 */
using System;
using System.Data;

using LicenseRow = VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.LicenseRow;

namespace VideoOS.Shared.Configuration
{
    public class License
    {
        private ConfigurationManager _configurationManager;
        private LicenseRow _datarow;

        public License(ConfigurationManager configurationManager, LicenseRow row)
        {
            _configurationManager = configurationManager;
            _datarow = row;
        }

        public LicenseRow DataRow
        {
            get { return _datarow; }
        }

        public Guid IDLicense
        {
            // new Guid throws ArgumentNullException when the stored string is null and
            // FormatException when it is not a Guid.
            get { return new Guid(_datarow.IDLicense); }
            // Guid.ToString() writes the default hyphenated form in lowercase hex.
            set { _datarow.IDLicense = value.ToString(); }
        }

        public string Data
        {
            get { return _datarow.Data; }
            set { _datarow.Data = value; }
        }
    }
}
