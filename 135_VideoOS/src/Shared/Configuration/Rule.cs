using System;
using System.ComponentModel;
using System.Data;

namespace VideoOS.Shared.Configuration
{
	/// <summary>
	/// Represent a Rule in the configured surveillance system. 
	/// </summary>
	public class Rule : ICollectionSort, IConfigurationItemRow, IConfigurationItem
	{
		private ConfigurationManager _configurationManager;
        private DataSet.ConfigurationDataSet.RulesRow _datarow;

		/// <summary>
		/// Constructor
		/// </summary>
        public Rule(ConfigurationManager configurationManager, DataSet.ConfigurationDataSet.RulesRow row)
		{
			_configurationManager = configurationManager;
			_datarow = row;
		}
        /// <summary>
        /// Access underlying DataRow
        /// </summary>
        public DataRow DataRow
        {
            get { return _datarow; }
        }

			/// <summary>
			/// The unique item ID
			/// </summary>
			public Guid ID
			{
				// IDRule is stored as text; a value that is not a valid GUID string throws here.
				get { return new Guid(_datarow.IDRule); }
				// Stored in the default 36-character form with hyphens.
				set { _datarow.IDRule = value.ToString(); }
			}
			
			/// <summary>
			/// Name of the Item
			/// </summary>
			public string Name
			{
				get { return _datarow.Name; }
				set { _datarow.Name = value; }
			}
			/// <summary>
			/// Description
			/// </summary>
			public string Description
			{
				get { return _datarow.Description; }
				set { _datarow.Description = value; }
			}
			/// <summary>
			/// Get/set RoundTripDefinition in xml form
			/// </summary>
			public string DefinitionAsXml
			{
				get { return _datarow.Definition; }
				set { _datarow.Definition = value; }
			}
		
			/// <summary>
			/// Defines if the rule is enabled.
			/// </summary>
			public bool Enabled
			{
				get { return _datarow.Enabled; }
				set { _datarow.Enabled = value; }
			}
			/// <summary>
			/// Active rules are sorted by priority.
			/// </summary>
			public int Priority
			{
				get { return _datarow.Priority; }
				// Written straight into the row; nothing here checks range or uniqueness against
				// other rules.
				set { _datarow.Priority = value; }
			}

        #region ICollectionSort Members

        /// <summary>
        /// Default sort key is Name
        /// </summary>
        public string DisplaySortKey
        {
            // Follows Name, so renaming a rule changes its position in sorted collections.
            get { return this.Name; }
        }

        #endregion

    }


}
