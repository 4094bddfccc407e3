/*
 * Collection of enterprise servers over the data set's EnterpriseServers table, turning each row
 * into an EnterpriseServer through GetInstance and adding new servers by creating rows.
 */
using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
	public class EnterpriseServers : CollectionBase
	{
		public EnterpriseServers(ConfigurationManager manager) : base(manager, manager.Dataset.EnterpriseServers)
		{
		}

		public EnterpriseServer this[Guid id] => base[id] as EnterpriseServer;

		/// <summary>
		/// Stamps the new row with the current UTC time before handing it to the base Add; the as
		/// cast yields null for any other item type.
		/// </summary>
		public EnterpriseServer Add(Guid enterpriseServerId, string name, string address)
		{
			return Add(_configurationManager.Dataset.EnterpriseServers.AddEnterpriseServersRow(
				DateTime.UtcNow, enterpriseServerId.ToString(), name, address)) as EnterpriseServer;
		}
		protected override IConfigurationItem GetInstance(DataRow row)
		{
			return new EnterpriseServer(_configurationManager, row as ConfigurationDataSet.EnterpriseServersRow);
		}
	}
}
