/*
 * Exposes rows of the dataset's RegisteredServers table as RegisteredServer items and gathers them
 * in a CollectionBase collection. Each property reads or writes its row column directly. Guids are
 * stored as strings, and the address list is stored as XML that ServerAddresses produces and
 * parses. The collection adds a new server by creating the row first and then wrapping it through
 * the base Add.
 */
using System;
using System.Collections;
using System.Data;
using VideoOS.Management.Common;

namespace VideoOS.Common.Integration.Configuration
{
    #region RegisteredServer class

    public class RegisteredServer:IConfigurationItem, IConfigurationItemRow
    {
        private ConfigurationManager _configurationManager;
        private ConfigurationDataSet.RegisteredServersRow _datarow;

        public RegisteredServer(ConfigurationDataSet.RegisteredServersRow row)
        {
            // Without a manager the item still works, since every property here uses only the row.
            _configurationManager = null;
            _datarow = row;
        }

        public RegisteredServer(ConfigurationManager manager, ConfigurationDataSet.RegisteredServersRow row)
        {
            _configurationManager = manager;
            _datarow = row;
        }

        public DataRow DataRow
        {
            get { return _datarow; }
        }

        public Guid ID
        {
            // ID and IDServer read and write the same column, parsed from its string form on every
            // read.
            get { return new Guid(_datarow.IDServer); }
            set { _datarow.IDServer  = value.ToString(); }
        }

        public Guid IDServer
        {
            get { return new Guid(_datarow.IDServer); }
            set { _datarow.IDServer = value.ToString(); }
        }

        public Guid Type
        {
            get { return new Guid(_datarow.Type); }
            set { _datarow.Type = value.ToString(); }
        }

        public string Name
        {
            get { return _datarow.Name; }
            set { _datarow.Name  = value; }
        }

        public string Description
        {
            get { return _datarow.Description ;  }
            set { _datarow.Description  = value;  }
        }

        public ServerAddress[] Addresses
        {
            // Each read parses the XML into a new array, so changing an element of the returned
            // array leaves the row alone; assign the property to store changes.
            get { return ServerAddresses.GetFromXml(_datarow.Addresses).ToArray() ; }
            set { _datarow.Addresses = ServerAddresses.GetAsXml(value);  }
        }

        public string EndpointDefinitions
        {
            get { return _datarow.EndpointDefinitions; }
            set { _datarow.EndpointDefinitions = value;  }
        }

        public bool Trusted
        {
            get { return _datarow.Trusted; }
            set { _datarow.Trusted  = value;  }
        }

        public string CustomData
        {
            get { return _datarow.CustomData; }
            set { _datarow.CustomData = value; }
        }

        public bool Enabled
        {
            get { return _datarow.Enabled; }
            set { _datarow.Enabled = value; }
        }

        public string DisplaySortKey
        {
            get { return Name; }
        }
    }

    #endregion

    public class RegisteredServers : CollectionBase
    {
        public RegisteredServers(ConfigurationManager manager) : base(manager, manager.Dataset.RegisteredServers)
        {
        }

        public new RegisteredServer this[Guid id]
        {
            get
            {
                // Null for an unknown id.
                return base[id] as RegisteredServer;
            }
        }

        public RegisteredServer Add(Guid id, Guid type, string name, string description, ServerAddress[] addresses, bool trusted, string customData, bool enabled, string endpoints)
        {
            // The addresses are turned into XML before the row is created. The new row gets the
            // current UTC time and then joins the collection through the base Add.
            return Add(_configurationManager.Dataset.RegisteredServers.AddRegisteredServersRow(DateTime.UtcNow, id.ToString(), type.ToString(), name, description, ServerAddresses.GetAsXml(addresses), trusted, customData, enabled, endpoints)) as RegisteredServer;
        }

        override protected IConfigurationItem GetInstance(DataRow row)
        {
            return new RegisteredServer(_configurationManager, row as ConfigurationDataSet.RegisteredServersRow);
        }
    }
}
