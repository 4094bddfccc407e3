/*
 * Wraps one enterprise server row from the configuration data set as a configuration item, reading
 * and writing its columns directly so every property change lands in the row at once.
 */
using System;
using System.Data;
using VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters;

namespace VideoOS.Common.Integration.Configuration
{
	public class EnterpriseServer : IConfigurationItem, IConfigurationItemRow
	{
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.EnterpriseServersRow _datarow;
		public DataRow DataRow
		{
			get { return _datarow; }
		}
		/// <summary>
		/// ID and IDEnterpriseServer share one column, so setting either changes both; the getter
		/// throws FormatException if the stored string is not a GUID.
		/// </summary>
		public Guid ID
		{
			get { return new Guid(_datarow.IDEnterpriseServer); }
			set { _datarow.IDEnterpriseServer = value.ToString(); }
		}
		public Guid IDEnterpriseServer
		{
			get { return new Guid(_datarow.IDEnterpriseServer); }
			set { _datarow.IDEnterpriseServer = value.ToString(); }
		}
		public string Name
		{
			get { return _datarow.Name; }
			set { _datarow.Name = value; }
		}
		public string Address
		{
			get { return _datarow.Address; }
			set { _datarow.Address = value; }
		}

		public string DisplaySortKey => Name;

		public EnterpriseServer(ConfigurationManager manager, ConfigurationDataSet.EnterpriseServersRow row)
		{
			_configurationManager = manager;
			_datarow = row;
		}
	}
}
