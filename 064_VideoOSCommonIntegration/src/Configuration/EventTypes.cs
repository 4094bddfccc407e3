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

		/// <summary>
		/// Adds a user-defined (external) event of the given subtype, raised by the system as a whole.
		/// </summary>
		public EventType AddNewExternalEvent(Guid id, string name, string subtype)
		{
			string external = EventGeneratorType.External.ToString();
			VideoOS.Management.Common.EventDefinition definition = new VideoOS.Management.Common.EventDefinition(id, name, name, string.Empty, string.Empty, string.Empty,
				external, subtype, string.Empty, string.Empty, external, VideoOS.Management.Common.EventSource.FilterTypes.None, true, false, id);
			return Add(id, name, string.Empty, definition.SaveAsXml(), external, false);
		}

		/// <summary>
		/// Adds the event types of rows that came into the table after the collection was built
		/// (the event types that plug-ins register).
		/// </summary>
		public void Refresh()
		{
			foreach (DataRow row in _table.Rows)
			{
				if (row.RowState == DataRowState.Deleted)
					continue;
				IConfigurationItem item = GetInstance(row);
				if (!Contains(item.ID))
					Dictionary.Add(item.ID, item);
			}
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
