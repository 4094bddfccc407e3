/*
 * Wraps one hosted-hardware row of the configuration dataset as a read-only item. Every property
 * reads straight from the row, so later edits to the row show through at once. The hosting server
 * is resolved through the manager only when it is asked for.
 */
using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    public class HostedHardware : IConfigurationItemRow
    {
        /// <summary>
        /// Kept so the HostingServer property can reach the manager's hosting-server collection.
        /// </summary>
        private ConfigurationManager configurationManager;

        public ConfigurationDataSet.HostedHardwareRow DataRow {
            get;
            private set;
        }
        System.Data.DataRow IConfigurationItemRow.DataRow
        {
            get { return this.DataRow; }
        }

        public HostedHardware(ConfigurationManager manager, ConfigurationDataSet.HostedHardwareRow row)
        {
            this.configurationManager = manager;
            this.DataRow = row;
        }

        public int Id
        {
            get { return this.DataRow.pkid; }
        }

        public String Name
        {
            get { return this.DataRow.name; }
        }

        public int HostingServerId
        {
            get { return this.DataRow.hosting_server_id; }
        }

        public String HostingInfo
        {
            get { return this.DataRow.hosting_info; }
        }

        public String ManufacturerId
        {
            get { return this.DataRow.manufacturer_id; }
        }

        public String UserName
        {
            get { return this.DataRow.user_name; }
        }

        public String Password
        {
            get { return this.DataRow.password; }
        }

        public String CustomData
        {
            get { return this.DataRow.custom_data; }
        }

        /// <summary>
        /// Looked up by HostingServerId through the manager on every access rather than stored, so
        /// it follows later changes to hosting_server_id.
        /// </summary>
        public HostingServer HostingServer
        {
            get { return configurationManager.HostingServers.GetHostingServerById(this.HostingServerId); }
        }
    }
}
