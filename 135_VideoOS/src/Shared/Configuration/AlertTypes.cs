/*
 * Exposes the configuration dataset's AlertTypes rows as AlertType items keyed by ID, with
 * AlertTypeGroups as the groups that can auto-receive new items. Add writes a row stamped with the
 * current UTC time, then registers it through the base Add.
 */
using System;
using System.Data;
using System.Collections;

namespace VideoOS.Shared.Configuration
{
	public class AlertTypes : CollectionBase
	{
		public AlertTypes(ConfigurationManager manager) : base(manager, manager.Dataset.AlertTypes, manager.AlertTypeGroups)
		{
		}

		public new AlertType this[Guid ID]
		{
			get { return base[ID] as AlertType; }
		}

		public AlertType Add (Guid IDAlertType, string name, string description)
		{
			return Add(_configurationManager.Dataset.AlertTypes.AddAlertTypesRow(
				DateTime.UtcNow, IDAlertType.ToString(), name, description)) as AlertType;
		}

		#region CollectionBase Members

		public override IConfigurationItem GetInstance(DataRow row)
		{
			return new AlertType(_configurationManager, row as DataSet.ConfigurationDataSet.AlertTypesRow);
		}

		#endregion
	}
}
