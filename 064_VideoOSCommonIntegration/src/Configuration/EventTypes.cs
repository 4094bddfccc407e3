using System;
using System.Data;
using System.Collections;

namespace VideoOS.Common.Integration.Configuration
{
	public class EventTypes : CollectionBase
	{
		public EventTypes(ConfigurationManager manager) : base(manager, manager.Dataset.EventTypes, manager.EventTypeGroups)
		{
		}

		public new EventType this[Guid ID]
		{
			get { return base[ID] as EventType; }
		}

		public EventType Add (Guid IDEventType, string name, string description, string definition, string generatorType, bool builtin)
		{
			return Add(_configurationManager.Dataset.EventTypes.AddEventTypesRow(
				DateTime.UtcNow, IDEventType.ToString(), definition, generatorType, "", builtin, name)) as EventType;
		}

		#region CollectionBase Members

		/// <summary>
		/// Rows of another type reach the EventType constructor as null.
		/// </summary>
		protected override IConfigurationItem GetInstance(DataRow row)
		{
			return new EventType(_configurationManager, row as ConfigurationDataSet.EventTypesRow);
		}

		#endregion
	}
}
