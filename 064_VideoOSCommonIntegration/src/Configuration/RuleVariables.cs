using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration {

	/// <summary>
	/// RuleVariable item.
	/// </summary>
	public class RuleVariable : IConfigurationItem, IConfigurationItemRow {
		private ConfigurationManager _configurationManager;
		private ConfigurationDataSet.RuleVariablesRow _datarow;

		/// <summary>
		/// Create Rule Variable instance.
		/// </summary>
		/// <param name="row">DataRow with data for RuleVariable</param>
		public RuleVariable(ConfigurationManager configurationManager, ConfigurationDataSet.RuleVariablesRow row) {
			_configurationManager = configurationManager;
			_datarow = row;
		}

		/// <seealso cref="IConfigurationItemRow.DataRow"/>
		public DataRow DataRow {
			get {
				return _datarow;
			}
		}

		/// <seealso cref="IConfigurationItem.ID"/>
		public Guid ID {
			get {
				// IDVariable is stored as a string, so a value that does not parse as a Guid
				// throws here rather than when the row is loaded.
				return new Guid(_datarow.IDVariable);
			}
			set {
				_datarow.IDVariable = value.ToString();
			}
		}

		/// <summary>
		/// Name property.
		/// </summary>
		public string Name {
			get { return _datarow.Name; }
			set { _datarow.Name = value; }
		}

		/// <summary>
		/// Description property.
		/// </summary>
		public string Description {
			get { return _datarow.Description; }
			set { _datarow.Description = value; }
		}

		public string Value {
			get { return _datarow.Value; }
			set { _datarow.Value = value; }
		}

		public bool Reset {
			get { return _datarow.Reset; }
			set { _datarow.Reset = value; }
		}

		/// <summary>
		/// Sorting for display uses the name as it stands, so two variables with the same name keep
		/// no defined order between them.
		/// </summary>
		public string DisplaySortKey {
			get { return Name; }
		}
	}

	/// <summary>
	/// Cached collection of RuleVariable items.
	/// </summary>
	public class RuleVariables : CollectionBase {

		/// <summary>
		/// Get a list of all RuleVariables and return them as a collection.
		/// </summary>
		public RuleVariables(ConfigurationManager manager) : base(manager, 
			manager.Dataset.RuleVariables) {
		}

		/// <summary>
		/// Gets RuleVariable by it's ID
		/// </summary>
		/// <param name="id">RuleVariable id</param>
		/// <returns>RuleVariable Item</returns>
		public new RuleVariable this[Guid id]
		{
			get
			{
				return base[id] as RuleVariable;
			}
		}

		/// <summary>
		/// Adds a new RuleVariable.
		/// </summary>
		public RuleVariable Add(Guid ruleVariableId, string name, string description, string value, bool reset) {
			// The row is stamped with the current UTC time and the Guid stored as text, then
			// wrapped through the base Add so it joins the cache.
			return Add(_configurationManager.Dataset.RuleVariables.AddRuleVariablesRow(
				DateTime.UtcNow,
				ruleVariableId.ToString(),
				name,
				description,
				value,
				reset)) as RuleVariable;
		}

		/// <summary>
		/// Called by the base collection for every row, so each row gets its own wrapper around the
		/// shared manager.
		/// </summary>
		override protected IConfigurationItem GetInstance(DataRow row) {
			return new RuleVariable(_configurationManager, row as ConfigurationDataSet.RuleVariablesRow);
		}
	}
}
