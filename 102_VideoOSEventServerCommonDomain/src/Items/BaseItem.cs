/*
 * Holds the live picture of one configured item: its identity, named boolean states, connection
 * history, stream details, and two lists of time-limited rules (disable-alarm and suppress-status
 * entries). Named states live in a case-insensitive concurrent map. Every add, change or removal
 * of a state raises StateChangedEvent with before and after values, where null means absent. The
 * rule lists, the related-item set and the uptime and downtime lists share one private lock. Rule
 * changes and deletions go to the audit logger, and the Cleanup methods drop rules whose Time has
 * passed in UTC.
 */
namespace VideoOS.EventServer.Common.Domain.Items
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.Linq;

	using VideoOS.EventServer.Common.Domain.AuditLog;
	using VideoOS.EventServer.Common.Domain.Config;
	using VideoOS.Platform;

	[SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "This class is supposed to have many dependencies...")]
	public class BaseItem
	{
		/// <summary>
		/// Guards the related-item set, the uptime and downtime lists and both rule lists;
		/// _allStates does not use it because it is a concurrent dictionary.
		/// </summary>
		private readonly object _lock = new object();
		private readonly IAuditLogger _auditLogger;
		/// <summary>
		/// Used only by HasDisableAlarmItem, to turn an event type id into message text; unlike the
		/// audit logger it is accepted without a null check.
		/// </summary>
		private readonly IConfigFilterManager _configFilterManager;

		/// <summary>
		/// Raised synchronously on the caller's thread by SetState and ClearState, and so also by
		/// the Enabled setter and DisableItem.
		/// </summary>
		public event EventHandler<BaseItemStateChangeEventArgs> StateChangedEvent;

		public BaseItem(Guid parentGuid, ItemType itemType, string id, string name, Guid guid, IAuditLogger auditLogger, IConfigFilterManager configFilterManager)
		{
			ParentGuid = parentGuid;
			Guid = guid;
			Id = id;
			Type = itemType;
			Name = name;

			_relatedItems = new HashSet<string>();
			Uptimes = new List<DateTime>();
			Downtimes = new List<DateTime>();
			NewAlarms = 0;
			InProgressAlarms = 0;
			// Starts true and is cleared by the first SetState call, whatever state name it uses.
			Unknown = true;
			Presets = new HashSet<PresetData>();
			_auditLogger = auditLogger ?? throw new ArgumentNullException("auditLogger");
			_configFilterManager = configFilterManager;
		}

		private void FireItemStateChangedEvent(string state, bool? before, bool? after)
		{
			// Copying the delegate first means a handler that unsubscribes on another thread
			// between the check and the call cannot cause a NullReferenceException.
			EventHandler<BaseItemStateChangeEventArgs> stateChangedEvent = StateChangedEvent;
			if (stateChangedEvent != null)
			{
				stateChangedEvent(this, new BaseItemStateChangeEventArgs(state, before, after));
			}
		}

		public virtual Guid ParentGuid { get; set; }

		public virtual Guid Guid { get; set; }

		public virtual string Id { get; set; }

		public virtual ItemType Type { get; set; }

		public virtual int Subtype { get; set; }

		public virtual string Name { get; set; }

		public virtual FQID FQID { get; set; }

		#region States

		private List<SuppressStatusItem> _suppressStatusItems = new List<SuppressStatusItem>();
		private List<DisableAlarmItem> _disableAlarmsItems = new List<DisableAlarmItem>();
		private readonly ConcurrentDictionary<string, bool> _allStates = new ConcurrentDictionary<string, bool>();

		public virtual string RelatedItemId { get; set; }

		/// <summary>
		/// Backed by the state named "Enabled": reading gives null while it is unset, and assigning
		/// null removes it, which fires StateChangedEvent with the old value and null.
		/// </summary>
		public virtual bool? Enabled
		{
			get
			{
				return GetState("Enabled");
			}

			set
			{
				if (value != null)
				{
					SetState("Enabled", value.Value);
				}
				else
				{
					ClearState("Enabled");
				}
			}
		}

		public virtual int NewAlarms { get; set; }

		public virtual int InProgressAlarms { get; set; }

		public virtual bool Unknown { get; set; }

		public virtual int? ImageResolutionWidth { get; private set; }

		public virtual int? ImageResolutionHeight { get; private set; }

		public virtual double? FPS { get; private set; }

		public virtual double? RequestedFPS { get; private set; }

		public virtual ulong? ImageSizeInBytes { get; private set; }

		public virtual string VideoFormat { get; private set; }

		public virtual List<DateTime> Uptimes { get; private set; }

		public virtual List<DateTime> Downtimes { get; private set; }

		public virtual string SchemeAddress
		{
			get
			{
				return Uri?.Scheme;
			}
		}

		public virtual string IpAddress
		{
			get
			{
				return Uri?.Host;
			}
		}

		/// <summary>
		/// All three Uri-derived properties return null while Uri is null; when the Uri has no
		/// explicit port, Port gives the scheme's default, formatted here with the invariant
		/// culture.
		/// </summary>
		public virtual string PortAddress
		{
			get
			{
				return Uri?.Port.ToString(CultureInfo.InvariantCulture);
			}
		}

		public virtual Uri Uri { get; set; }

		public virtual int Channel { get; set; }

		public virtual string GisPoint { get; set; }

		public virtual double CoverageDirection { get; set; }

		public virtual double CoverageDepth { get; set; }

		public virtual double CoverageFieldOfView { get; set; }

		public virtual HashSet<PresetData> Presets { get; private set; }

		/// <summary>
		/// Copies only Name, Type and ParentGuid and returns true if any of the three differed;
		/// states, rule lists and address data are left as they are, and a null argument returns
		/// false.
		/// </summary>
		public virtual bool Update(BaseItem baseItem)
		{
			if (baseItem == null)
			{
				return false;
			}

			bool changed = false;
			if (Name != baseItem.Name)
			{
				Name = baseItem.Name;
				changed = true;
			}

			if (Type != baseItem.Type)
			{
				Type = baseItem.Type;
				changed = true;
			}

			if (ParentGuid != baseItem.ParentGuid)
			{
				ParentGuid = baseItem.ParentGuid;
				changed = true;
			}

			return changed;
		}

		/// <summary>
		/// Returns true when Enabled was unset or true and is now false, and false when it was
		/// already false; the assignment goes through SetState, so a change fires
		/// StateChangedEvent.
		/// </summary>
		public virtual bool DisableItem()
		{
			if (!Enabled.HasValue || Enabled.Value)
			{
				Enabled = false;
				return true;
			}

			return false;
		}

		public virtual void MarkConnectionEstablished()
		{
			DateTime now = DateTime.Now;
			lock (_lock)
			{
				// The list stays oldest-first because each call appends DateTime.Now, so trimming
				// stops at the first entry within 24 hours. Example: at 12:00 an entry from 11:00
				// the previous day is removed, one from 12:30 the previous day is kept.
				while (Uptimes.Count > 0)
				{
					DateTime oldest = Uptimes[0];
					if (now.Subtract(TimeSpan.FromHours(24)).CompareTo(oldest) <= 0)
					{
						break;
					}

					Uptimes.RemoveAt(0);
				}

				Uptimes.Add(now);
			}
		}

		/// <summary>
		/// Applies the same 24-hour trimming as MarkConnectionEstablished, to Downtimes.
		/// </summary>
		public virtual void MarkConnectionLost()
		{
			DateTime now = DateTime.Now;
			lock (_lock)
			{
				while (Downtimes.Count > 0)
				{
					DateTime oldest = Downtimes[0];
					if (now.Subtract(TimeSpan.FromHours(24)).CompareTo(oldest) <= 0)
					{
						break;
					}

					Downtimes.RemoveAt(0);
				}

				Downtimes.Add(now);
			}
		}

		private HashSet<string> _relatedItems;
		/// <summary>
		/// Returns a copy taken under the lock, so callers can iterate it while other threads add
		/// or clear; order follows HashSet enumeration, not insertion.
		/// </summary>
		public virtual string[] RelatedItems
		{
			get
			{
				lock (_lock)
				{
					if (_relatedItems != null)
					{
						var tmp = new string[_relatedItems.Count];
						_relatedItems.CopyTo(tmp);
						return tmp;
					}

					return null;
				}
			}
		}

		public virtual void ClearRelatedItems()
		{
			lock (_lock)
			{
				_relatedItems.Clear();
			}
		}

		/// <summary>
		/// Adding an id that is already present leaves the set unchanged.
		/// </summary>
		public virtual void AddRelatedItem(string itemId)
		{
			lock (_lock)
			{
				if (_relatedItems == null)
				{
					_relatedItems = new HashSet<string>();
				}

				_relatedItems.Add(itemId);
			}
		}

		/// <summary>
		/// Keys are upper-cased invariantly, so "enabled" and "Enabled" are one state. The update
		/// lambda captures the previous value. When none existed, the event fires with before null
		/// and the method returns false even though a state was created. Example:
		/// SetState("Enabled", true) on a new item returns false; a following SetState("enabled",
		/// false) returns true and fires true to false.
		/// </summary>
		public virtual bool SetState(string name, bool state)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			Unknown = false;

			bool? oldValue = null;
			_allStates.AddOrUpdate(name.ToUpperInvariant(), state, (key, value) =>
			{
				oldValue = value;
				return state;
			});

			if (oldValue == null)
			{
				// The event carries the name as the caller passed it, not the upper-cased key.
				FireItemStateChangedEvent(name, null, state);
				return false;
			}

			bool changed = oldValue.Value != state;

			if (changed)
			{
				FireItemStateChangedEvent(name, oldValue, state);
			}

			return changed;
		}

		public virtual bool? GetState(string name)
		{
			if (name == null)
			{
				throw new ArgumentNullException("name");
			}

			bool a;
			if(_allStates.TryGetValue(name.ToUpperInvariant(), out a))
				return a;

			return null;
		}

		/// <summary>
		/// Fires with the removed value as before and null as after, and only when the key existed;
		/// the return value says whether it did.
		/// </summary>
		public virtual bool ClearState(string name)
		{
			bool a;
			var returnvalue = _allStates.TryRemove(name?.ToUpperInvariant(), out a);
			if (returnvalue)
			{
				FireItemStateChangedEvent(name, a, null);
			}

			return returnvalue;
		}

		#endregion

		#region Physical Status properties
		/// <summary>
		/// Overwrites all six stream details together, so passing null for one clears it.
		/// </summary>
		public void UpdateStatusDetails(int? imageResolutionWidth, int? imageResolutionHeight, double? fps, double? requestedFps, ulong? imageSizeInBytes, string videoFormat)
		{
			ImageResolutionWidth = imageResolutionWidth;
			ImageResolutionHeight = imageResolutionHeight;
			FPS =fps;
			RequestedFPS = requestedFps;
			ImageSizeInBytes = imageSizeInBytes;
			VideoFormat = videoFormat;
		}

		#endregion

		#region Disable alarm

		/// <summary>
		/// A snapshot copied under the lock; later changes to the item do not show in it.
		/// </summary>
		public virtual ReadOnlyCollection<DisableAlarmItem> DisableAlarmsItems
		{
			get
			{
				lock (_lock)
				{
					return _disableAlarmsItems.ToList().AsReadOnly();
				}
			}
		}

		public virtual void AddDisableAlarmsItem(DisableAlarmItem item)
		{
			lock (_lock)
			{
				_disableAlarmsItems.Add(item);
			}
		}

		public void AddDisableAlarmsItems(List<DisableAlarmItem> items)
		{
			lock (_lock)
			{
				_disableAlarmsItems.AddRange(items);
			}
		}

		/// <summary>
		/// Works as an upsert keyed on DisableAlarmItemId. A match is replaced at the same index
		/// and logged as a modification with old and new text; otherwise the item is appended and
		/// logged as an addition. Returning right after the replacement stops the foreach from
		/// advancing over a list it just changed, which would throw InvalidOperationException.
		/// </summary>
		public virtual void ModifyDisableAlarmItem(DisableAlarmItem modifiedItem, VideoOS.Common.UserAuthentication.IUser[] userIds)
		{
			lock (_lock)
			{
				foreach (DisableAlarmItem disableAlarmItem in _disableAlarmsItems)
				{
					if (disableAlarmItem.DisableAlarmItemId.Equals(modifiedItem.DisableAlarmItemId))
					{
						var index = _disableAlarmsItems.IndexOf(disableAlarmItem);
						
						_auditLogger.LogModifyDisableAlarm(userIds, disableAlarmItem.DisableAlarmItemId,
							disableAlarmItem.SourceName, disableAlarmItem.ToString(), modifiedItem.ToString());
						
						_disableAlarmsItems.RemoveAt(index);
						_disableAlarmsItems.Insert(index, modifiedItem);
						
						return;
					}
				}
				
				_auditLogger.LogAddDisableAlarm(userIds, modifiedItem.DisableAlarmItemId,
					modifiedItem.SourceName, modifiedItem.ToString());
				
				_disableAlarmsItems.Add(modifiedItem);
			}
		}

		/// <summary>
		/// Removes only the first entry with the id and logs the deletion; an unknown id changes
		/// and logs nothing. The return straight after Remove keeps the enumerator from moving on
		/// over the changed list.
		/// </summary>
		public virtual void DeleteDisableAlarmItem(Guid disableAlarmItemId, VideoOS.Common.UserAuthentication.IUser[] userIds)
		{
			lock (_lock)
			{
				foreach (DisableAlarmItem disableAlarmItem in _disableAlarmsItems)
				{
					if (disableAlarmItem.DisableAlarmItemId.Equals(disableAlarmItemId))
					{
						_disableAlarmsItems.Remove(disableAlarmItem);

						_auditLogger.LogDeleteDisableAlarm(userIds, disableAlarmItem.DisableAlarmItemId,
							disableAlarmItem.SourceName, disableAlarmItem.ToString());
						
						return;
					}
				}
			}
		}

		/// <summary>
		/// Empties the list without writing anything to the audit log.
		/// </summary>
		public void ClearDisableAlarmItems()
		{
			lock (_lock)
			{
				_disableAlarmsItems.Clear();
			}
		}

		/// <summary>
		/// Keeps entries whose Time is at or after the current UTC time and logs each other one as
		/// a deletion with no user. The kept entries replace the list instead of removals during
		/// the loop. Returns true if anything was dropped.
		/// </summary>
		public bool CleanupDisableAlarmItems()
		{
			bool ret = false;
			lock (_lock)
			{
				var currentList = new List<DisableAlarmItem>();

				foreach (DisableAlarmItem disableAlarmItem in _disableAlarmsItems)
				{
					if (disableAlarmItem.Time >= DateTime.UtcNow)
					{
						currentList.Add(disableAlarmItem);
					}
					else
					{
						_auditLogger.LogDeleteDisableAlarm(null, disableAlarmItem.DisableAlarmItemId,
							disableAlarmItem.SourceName, disableAlarmItem.ToString());
						ret = true;
					}
				}

				_disableAlarmsItems = currentList;
			}
			return ret;
		}

		/// <summary>
		/// Returns true on the first matching event type. One with an empty ID matches the header's
		/// Message, ignoring case. One with an ID matches the header's MessageId, or matches when
		/// the config filter manager maps that ID to text equal to the header's Message.
		/// </summary>
		public virtual bool HasDisableAlarmItem(VideoOS.Platform.Data.EventHeader alarmEventHeader)
		{
			lock (_lock)
			{
				foreach (DisableAlarmItem item in _disableAlarmsItems)
				{
					foreach (EventType eventType in item.EventTypes)
					{
						if (eventType.ID == Guid.Empty)
						{
							if (eventType.Message.Equals(alarmEventHeader.Message,
								StringComparison.OrdinalIgnoreCase))
							{
								return true;
							}
						}
						else
						{
							// LookupMessage is called only when the ids differ, because ||
							// short-circuits.
							if (eventType.ID.Equals(alarmEventHeader.MessageId) ||
								_configFilterManager.LookupMessage(eventType.ID.ToString()).Equals(alarmEventHeader.Message,
									StringComparison.OrdinalIgnoreCase))
							{
								return true;
							}
						}
					}
				}

				return false;
			}
		}

		#endregion

		#region Suppress Status Trigger

		/// <summary>
		/// A snapshot copied under the lock, like DisableAlarmsItems.
		/// </summary>
		public virtual ReadOnlyCollection<SuppressStatusItem> SuppressStatusItems
		{
			get
			{
				lock (_lock)
				{
					return _suppressStatusItems.ToList().AsReadOnly();
				}
			}
		}

		public virtual void AddSuppressStatusItem(SuppressStatusItem item)
		{
			lock (_lock)
			{
				_suppressStatusItems.Add(item);
			}
		}

		public void AddSuppressStatusItems(List<SuppressStatusItem> items)
		{
			lock (_lock)
			{
				_suppressStatusItems.AddRange(items);
			}
		}

		/// <summary>
		/// Same upsert as ModifyDisableAlarmItem, keyed on SuppressStatusItemId and logged as
		/// suppress-status changes.
		/// </summary>
		public virtual void ModifySuppressStatusItem(SuppressStatusItem modifiedItem, VideoOS.Common.UserAuthentication.IUser[] userIds)
		{
			lock (_lock)
			{
				foreach (var suppressStatusItem in _suppressStatusItems)
				{
					if (suppressStatusItem.SuppressStatusItemId.Equals(modifiedItem.SuppressStatusItemId))
					{
						var index = _suppressStatusItems.IndexOf(suppressStatusItem);

						_auditLogger.LogModifySuppressStatus(userIds, suppressStatusItem.SuppressStatusItemId,
							suppressStatusItem.SourceName, suppressStatusItem.ToString(), modifiedItem.ToString());

						_suppressStatusItems.RemoveAt(index);
						_suppressStatusItems.Insert(index, modifiedItem);

						return;
					}
				}

				_auditLogger.LogAddSuppressStatus(userIds, modifiedItem.SuppressStatusItemId,
					modifiedItem.SourceName, modifiedItem.ToString());

				_suppressStatusItems.Add(modifiedItem);
			}
		}

		/// <summary>
		/// Same single-entry removal and logging as DeleteDisableAlarmItem.
		/// </summary>
		public virtual void DeleteSuppressStatusItem(Guid suppressStatusItemId, VideoOS.Common.UserAuthentication.IUser[] userIds)
		{
			lock (_lock)
			{
				foreach (var suppressStatusItem in _suppressStatusItems)
				{
					if (suppressStatusItem.SuppressStatusItemId.Equals(suppressStatusItemId))
					{
						_suppressStatusItems.Remove(suppressStatusItem);

						_auditLogger.LogDeleteSuppressStatus(userIds, suppressStatusItem.SuppressStatusItemId,
							suppressStatusItem.SourceName, suppressStatusItem.ToString());

						return;
					}
				}
			}
		}

		public void ClearSuppressStatusItems()
		{
			lock (_lock)
			{
				_suppressStatusItems.Clear();
			}
		}

		/// <summary>
		/// Same expiry rule as CleanupDisableAlarmItems: entries with Time before UtcNow are logged
		/// and dropped, and true is returned if any were.
		/// </summary>
		public bool CleanupSuppressStatusItems()
		{
			bool ret = false;
			lock (_lock)
			{
				var currentList = new List<SuppressStatusItem>();

				foreach (var suppressStatusItem in _suppressStatusItems)
				{
					if (suppressStatusItem.Time >= DateTime.UtcNow)
					{
						currentList.Add(suppressStatusItem);
					}
					else
					{
						_auditLogger.LogDeleteSuppressStatus(null, suppressStatusItem.SuppressStatusItemId,
							suppressStatusItem.SourceName, suppressStatusItem.ToString());
						ret = true;
					}
				}

				_suppressStatusItems = currentList;
			}
			return ret;
		}

		/// <summary>
		/// Counts expired entries too; only CleanupSuppressStatusItems removes those.
		/// </summary>
		public virtual bool HasSuppressStatusItem()
		{
			return _suppressStatusItems.Count > 0;
		}

		#endregion
	}
}
