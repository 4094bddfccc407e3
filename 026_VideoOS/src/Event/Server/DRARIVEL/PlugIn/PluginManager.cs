/*
 * Keeps one process-wide table of plug-in servers keyed by plug-in definition id, answers queries
 * for their item types, event types and event groups, and relays new events, alarms and alarm
 * changes to the platform message bus and to local subscribers. Servers are added through
 * AddDRARIVELPlugin, and SystemReady then checks each server's item type definitions into a second
 * table, so plug-ins added afterwards are not in that table. The query methods walk the server
 * table again on every call. Each notification method posts a message first, logging rather than
 * rethrowing any failure, and then raises AlarmCreated or AlarmUpdated synchronously on the
 * caller's thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Central.PlugIn;
using VideoOS.Event.Server.DRARIVEL.PlugIn.Interfaces;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;

namespace VideoOS.Event.Server.DRARIVEL.PlugIn
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    // The servers held are ESPluginServers, which implement the event server's plug-in server interface.
    using IPlugInServer = VideoOS.EventServer.DRARIVEL.Plugins.IPlugInServer;
	using Alarm = VideoOS.Platform.Data.Alarm;
	class PluginManager : IAlarmChangeNotifier
	{
		/// <summary>
		/// Created by the static constructor, which runs once before the class is first used, so
		/// Instance never returns null.
		/// </summary>
		static readonly PluginManager _instance;
		/// <summary>
		/// Plug-in definition id to its ESPluginServer; Hashtable.Add throws ArgumentException on a
		/// repeated id.
		/// </summary>
		readonly Hashtable _plugInServers = new Hashtable();
		/// <summary>
		/// Item type id to a type definition that passed the icon checks, filled only by
		/// BuildPlugInTypes.
		/// </summary>
		readonly Hashtable _plugInTypes = new Hashtable();

		private PluginManager()
		{
			_plugInTypes = new Hashtable();
		}

		static PluginManager()
		{
			_instance = new PluginManager();
		}

		internal static PluginManager Instance
		{
			get { return _instance; }
		}
		
		/// <summary>
		/// Call after all plug-ins are added, because the type table is built from the servers
		/// present at that moment.
		/// </summary>
		internal void SystemReady()
		{
			BuildPlugInTypes();
		}

		public void AddDRARIVELPlugin(PluginDefinition pluginDefinition)
		{
			_plugInServers.Add(pluginDefinition.Id, new ESPluginServer(pluginDefinition));
		}

		internal ArrayList PlugInTypes
		{
			get
			{
				try
				{
					// One definition per known type id of every server; an exception from any
					// server discards the whole list and yields null rather than a partial result.
					ArrayList typeDefinitions = new ArrayList();
					foreach (IPlugInServer plugInServer in _plugInServers.Values)
					{
						var types = plugInServer.GetKnownItemTypes();
						foreach (Guid typeId in types)
							typeDefinitions.Add(plugInServer.GetItemTypeDefinition(typeId));
					}
					return typeDefinitions;
				}
				catch (Exception ex)
				{
					Log.Error("PlugInType", "Getting Types and TypeDefinition resulted in:" + ex.Message + ex.StackTrace);
					return null;
				}
			}
		}

		/// <summary>
		/// An unknown plug-in id gives an empty list, not null.
		/// </summary>
		internal List<EventType> EventTypes(CultureInfo culture, Guid pluginId, Guid pluginItemId)
		{
			List<EventType> eventTypes = new List<EventType>();
			if (_plugInServers.ContainsKey(pluginId))
			{
				IPlugInServer specificPlugInServer = (IPlugInServer)_plugInServers[pluginId];
				eventTypes.AddRange(specificPlugInServer.GetEventTypes(pluginItemId, culture));
			}
			return eventTypes;
		}

		/// <summary>
		/// Keys are item type ids across all servers, so type ids must be unique between servers,
		/// since Dictionary.Add throws on a repeat; types whose server returns null or no event
		/// types are left out.
		/// </summary>
		internal Dictionary<Guid, List<EventType>> EventTypes(CultureInfo culture)
		{
			Dictionary<Guid, List<EventType>> eventTypeList = new Dictionary<Guid, List<EventType>>();
			foreach (IPlugInServer plugInServer in _plugInServers.Values)
			{
				var types = plugInServer.GetKnownItemTypes();
				foreach (Guid typeId in types)
				{
					List<EventType> eventTypes = plugInServer.GetEventTypes(typeId, culture)?.ToList();
					if (eventTypes != null && eventTypes.Count > 0)
					{
						eventTypeList.Add(typeId, eventTypes);
					}
				}
			}
			return eventTypeList;
		}

		internal List<EventGroup> EventTypeGroups(CultureInfo culture, Guid pluginId, Guid pluginItemId)
		{
			List<EventGroup> eventGroups = new List<EventGroup>();
			if (_plugInServers.ContainsKey(pluginId))
			{
				IPlugInServer specificPlugInServer = (IPlugInServer)_plugInServers[pluginId];
				eventGroups.AddRange(specificPlugInServer.GetEventTypeGroups(pluginItemId, culture));
			}
			return eventGroups;
		}

		/// <summary>
		/// Concatenates the groups for every known type of every server without removing
		/// duplicates.
		/// </summary>
		internal List<EventGroup> EventTypeGroups(CultureInfo culture)
		{
			List<EventGroup> eventGroups = new List<EventGroup>();
			foreach (IPlugInServer plugInServer in _plugInServers.Values)
			{
				var types = plugInServer.GetKnownItemTypes();
				foreach (Guid typeId in types)
				{
					eventGroups.AddRange(plugInServer.GetEventTypeGroups(typeId, culture));
				}
			}
			return eventGroups;
		}

		/// <summary>
		/// Errors are logged, not thrown; a failure inside one server ends the whole pass, and
		/// types added before it stay in the table.
		/// </summary>
		private void BuildPlugInTypes()
		{
			try
			{
				foreach (IPlugInServer plugInServer in _plugInServers.Values)
				{
					var types = plugInServer.GetKnownItemTypes();
					foreach (Guid typeId in types)
					{
						PlugInItemTypeDefinition typeDefinition = plugInServer.GetItemTypeDefinition(typeId);
						// For example, MaxIconIndex 3 needs at least three entries in each of the
						// 16, 24 and 32 pixel icon arrays; if Icon24x24 holds two, the type is
						// logged and left out.
						if (typeDefinition.MaxIconIndex < 1)
							Log.Error("PluginLoad", "A minimum of 1 icon is required");
						else if (typeDefinition.Icon16x16.Length < typeDefinition.MaxIconIndex ||
							typeDefinition.Icon24x24.Length < typeDefinition.MaxIconIndex ||
							typeDefinition.Icon32x32.Length < typeDefinition.MaxIconIndex)
							Log.Error("PluginLoad", "The defined max iconIndex does not correlate with the number of icons available in the table definition.");
						else
						{
							_plugInTypes.Add(typeId, typeDefinition);
						}
					}
				}
			}
			catch (Exception bpi)
			{
				Log.Error("BuildPlugInTypes", bpi.Message + bpi.StackTrace);
			}
		}

		public event EventHandler<AlarmCreatedEventArgs> AlarmCreated;
		
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void GeneralEventsNotification(IEnumerable<BaseEvent> baseEvents)
		{
			try
			{
				// The events are posted as given, as the message's data.
				EnvironmentManager.Instance.PostMessage(new Message("Server.NewEventsIndication") { Data = baseEvents });
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.Log(true, "GeneralEventsNotification", ex.Message, ex);
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void GeneralAlarmNotification(Alarm alarm, BaseEvent baseEvent)
		{
			try
			{
				EnvironmentManager.Instance.PostMessage(new Message("Server.NewAlarmIndication") { Data = alarm });
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.Log(true, "GeneralAlarmNotification", ex.Message, ex);
			}
			// Copying the delegate first keeps a subscriber removed after the null check from
			// causing a null call. Handlers run even when posting failed, and the sender passed is
			// the singleton.
			EventHandler<AlarmCreatedEventArgs> evt = AlarmCreated;
			if (evt != null)
			{
				evt(Instance, new AlarmCreatedEventArgs(alarm, baseEvent));
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void GeneralAlarmUpdateNotification(ChangedAlarmData changedAlarmData, AlarmUpdateData alarmUpdateData = null)
		{
			try
			{
				EnvironmentManager.Instance.PostMessage(new Message("Server.ChangedAlarmIndication") { Data = changedAlarmData });
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.Log(true, "GeneralAlarmUpdateNotification", ex.Message, ex);
			}
			// Without update data, only the bus message is sent, and AlarmUpdated subscribers are
			// not told.
			if (alarmUpdateData != null)
			{
				EventHandler<AlarmUpdatedEventArgs> evt = AlarmUpdated;
				if (evt != null)
				{
					evt(Instance, new AlarmUpdatedEventArgs(alarmUpdateData));
				}
			}
		}
		
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void GeneralAlarmHistoryNotification(ChangedAlarmHistoriesData data)
		{
			try
			{
				EnvironmentManager.Instance.PostMessage(new Message("Server.ChangedAlarmHistoryIndication") { Data = data });
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.Log(true, "GeneralAlarmHistoryNotification", ex.Message, ex);
			}
		}

		/// <summary>
		/// Raised only from GeneralAlarmUpdateNotification, and only when update data is supplied.
		/// </summary>
		public event EventHandler<AlarmUpdatedEventArgs> AlarmUpdated;
	}
}
