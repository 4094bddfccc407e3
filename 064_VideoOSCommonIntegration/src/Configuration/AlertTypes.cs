using System;
using System.Data;
using VideoOS.Common.Integration;

namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// List of ALert types.
	/// </summary>
	public class AlertTypes : CollectionBase
	{
		/// <summary>
		/// Create ConfigurationAlertTypes. Only called by ConfigurationManager.
		/// </summary>
		/// <param name="manager"></param>
		public AlertTypes(ConfigurationManager manager) : base(manager, manager.Dataset.AlertTypes, manager.AlertTypeGroups)
		{ }

		/// <summary>
		/// Get an AlertType with specific ID.
		/// </summary>
		public AlertType this[Guid ID] { get { return base[ID] as AlertType;  } }

		/// <summary>
		/// Add a new alert type. Will be passed to the Management Server when configuration is saved using the Save method.
		/// </summary>
		/// <param name="IDAlertType">The id of the alert types</param>
		/// <param name="name">The name of the alert types</param>
		/// <param name="description">A description of the alert type</param>
		/// <returns></returns>
		public AlertType Add(Guid IDAlertType, string name, string description)
		{
			// The base Add wraps the new row through GetInstance, so the cast yields null only if
			// GetInstance returns another type. The row is local until Save and carries a UTC
			// timestamp.
			AlertType profile = Add(_configurationManager.Dataset.AlertTypes.AddAlertTypesRow(DateTime.UtcNow,IDAlertType.ToString() , name, description)) as AlertType;
			return profile;
		}

		/// <summary>
		/// Create new instance.
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		protected override IConfigurationItem GetInstance(DataRow row)
		{ return new AlertType(_configurationManager, row as ConfigurationDataSet.AlertTypesRow); }
	}
}
