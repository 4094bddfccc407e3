/*
 * Wraps one hosting-server row of the configuration dataset as a read-only item whose properties
 * read the row's columns on every access.
 */
using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    public class HostingServer : IConfigurationItemRow
    {
        private ConfigurationManager configurationManager;

        public ConfigurationDataSet.HostingServerRow DataRow {
            get;
            private set;
        }
        DataRow IConfigurationItemRow.DataRow
        {
            get { return this.DataRow; }
        }

        /// <summary>
        /// Holds the row itself rather than copies of its values, so edits to the row show in the
        /// properties.
        /// </summary>
        public HostingServer(ConfigurationManager manager, ConfigurationDataSet.HostingServerRow row)
        {
            this.configurationManager = manager;
            this.DataRow = row;
        }

        public int Id
        {
            // The row's pkid, which the hosting-server cache uses as its key.
            get { return this.DataRow.pkid; }
        }

        public String Name
        {
            get { return this.DataRow.name; }
        }

        public String InternalAddress
        {
            get { return this.DataRow.internal_address; }
        }

        public String UserName
        {
            get { return this.DataRow.user_name; }
        }

        public String Password
        {
            get { return this.DataRow.password; }
        }

        public String HostingType
        {
            get { return this.DataRow.type; }
        }
    }
}
