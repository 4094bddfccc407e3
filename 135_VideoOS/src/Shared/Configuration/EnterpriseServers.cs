using System;
using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Shared.Internal;
using System.Collections;
using System.Data;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// List of Enterprise Servers.
	/// </summary>
	public class EnterpriseServers : System.Collections.DictionaryBase
	{
		// Private variables
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.EnterpriseServersDataTable _table;
		
		/// <summary>
		/// Create a Enterprise Server list containing all enterprise servers defined on the system represented by the manager argument.
		/// </summary>
		/// <param name="manager">The ConfigurationManager instance to search for enterprise servers.</param>
		public EnterpriseServers(ConfigurationManager manager)
		{
			_configurationManager = manager;
			_table = _configurationManager.Dataset.EnterpriseServers;

			// The dictionary is filled once at construction; rows added to the table later
			// bypassing Add are not visible.
			foreach(DataRow row in _table)
				Add((ConfigurationDataSet.EnterpriseServersRow)row);
		}

		/// <summary>
		/// The enterprise server with a given GUID.
		/// </summary>
		public EnterpriseServer this[Guid IDEnterpriseServer]
		{
			get { return (EnterpriseServer)this.Dictionary[IDEnterpriseServer]; }
		}

		/// <summary>
		/// Gets a list of keys in this Enterprise Server collection
		/// </summary>
		public ICollection Keys
		{
			get { return this.Dictionary.Keys; }
		}

		/// <summary>
		/// Gets a list of enterprise server objects in this collection
		/// </summary>
		public ICollection Values
		{
			get { return this.Dictionary.Values; }
		}

		/// <summary>
		/// Gets a list of enterprise servers (sorted by name) in this collection
		/// </summary>
		public ICollection ValuesByName
		{
			get
			{
				ArrayList valueList = new ArrayList(this.Values);
				valueList.Sort(new CollectionSortComparer());
				return valueList;
			}
		}

		/// <summary>
		/// Check if an Enterprise Server with the given GUID exists in the list.
		/// </summary>
		/// <param name="IDEnterpriseServer"></param>
		/// <returns></returns>
		public bool Contains(Guid IDEnterpriseServer)
		{
			return this.Dictionary.Contains(IDEnterpriseServer);
		}

		/// <summary>
		/// Add an Enterprise Server in the list by providing a data row defining it.
		/// </summary>
		/// <param name="row">Data row defining the Enterprise Server.</param>
		/// <returns></returns>
		public EnterpriseServer Add(ConfigurationDataSet.EnterpriseServersRow row)
		{
			EnterpriseServer enterpriseServer = new EnterpriseServer(_configurationManager, row);
			// Throws ArgumentException on a duplicate ID, and the dataset row created in the
			// overload below would remain in that case.
			this.Dictionary.Add(enterpriseServer.IDEnterpriseServer, enterpriseServer);
			return enterpriseServer;
		}

		/// <summary>
		/// Add a new Enterprise Server configuration object with the provided name, address and credentials.
		/// </summary>
		/// <param name="IDEnterpriseServer">GUID identifying the new enterprise server.</param>
		/// <param name="name">Name of the new enterprise server.</param>
		/// <param name="address">Address for the enterprise server</param>
		/// <param name="userName">User name for the enterprise slaves (their "primaries")</param>
		/// <param name="password">Password for the enterprise slaves (their "primaries")</param>
		/// <returns></returns>
		public EnterpriseServer Add(Guid IDEnterpriseServer, string name, string address, string userName, string password)
		{
			EnterpriseServer enterpriseServer = new EnterpriseServer(_configurationManager, _table.AddEnterpriseServersRow(DateTime.UtcNow, IDEnterpriseServer.ToString(), name, address, userName, password));
			this.Dictionary.Add(enterpriseServer.IDEnterpriseServer, enterpriseServer);
			return enterpriseServer;
		}

		/// <summary>
		/// Remove the Enterprise Server object identified by the GUID.
		/// </summary>
		/// <param name="IDEnterpriseServer">GUID to remove.</param>
		public void Remove(Guid IDEnterpriseServer)
		{
			if (!this.Contains (IDEnterpriseServer))
				return;

			// The row is fetched before removing from the dictionary, because the indexer cannot
			// find it afterwards.
			ConfigurationDataSet.EnterpriseServersRow row = this[IDEnterpriseServer].DataRow;
			this.Dictionary.Remove(IDEnterpriseServer);
			// Delete marks the row for deletion, so the change is applied when the dataset is
			// accepted or saved.
			row.Delete();
		}
	}
}
