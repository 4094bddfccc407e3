using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Central.Util;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using Strings = VideoOS.EventServer.AlarmPlugin.Admin.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options;

/// <summary>
/// View model for the alarm and event options screen; all reads and writes of loaded settings go
/// through _settingsLock so change checks and exports see a consistent state.
/// </summary>
internal class AlarmsAndEventsViewModel : ViewModelBase, IDisposable
{
    /// <summary>
    /// Stays null until loading succeeds, so every Has...Changes check reports false before then or
    /// after a load error.
    /// </summary>
    private AlarmSettings _originalSettings;
    private int _daysToKeepClosedAlarms;
    private int _daysToKeepAllOtherAlarms;
    private bool _traceLoggingEnabled;
    private bool _isLoading;
    private bool _loadError;
    private bool _disposed;

    private readonly object _settingsLock = new();
    /// <summary>
    /// Choices offered for event retention days; the same list instance is handed to every group
    /// view model.
    /// </summary>
    private readonly IList<RetentionValueModel> _defaultRetentionValues = new List<RetentionValueModel>
    {
        new(0), new(1), new(2), new(3), new(4), new(5),
        new(6), new(7), new(14), new(30), new(60), new(90)
    };

    /// <summary>
    /// Create a AlarmsAndEventsViewModel model
    /// </summary>
    public AlarmsAndEventsViewModel(Task<AlarmSettings> generalSettingsTask,
        Task<List<EventTypeGroup>> eventGroupsTask, Task<List<EventType>> eventTypesTask,
        Task<EventRetentions> eventRetentionsTask, Task<EventRetentions> defaultEventRetentionsTask)
    {
        // Reset reuses the default retentions task given at construction, so repeated resets await
        // the same already-fetched result.
        ResetRetentionValues = new DelegateCommand(_ => OnResetRetentionValues(defaultEventRetentionsTask));

        RetentionValues = new ObservableCollection<RetentionValueModel>(_defaultRetentionValues);

        EventGroups = new ObservableCollection<EventGroupViewModel>();
        // Load is async void and returns at its first await, so the collections may still be empty
        // when the constructor finishes.
        Load(generalSettingsTask, eventGroupsTask, eventTypesTask, eventRetentionsTask, defaultEventRetentionsTask);
    }

    /// <summary>
    /// Reset all event type retention values
    /// </summary>
    public ICommand ResetRetentionValues { get; }

    /// <summary>
    /// Number of days to keep closed alarms
    /// </summary>
    public int DaysToKeepClosedAlarms
    {
        get => _daysToKeepClosedAlarms;
        set => SetProperty(ref _daysToKeepClosedAlarms, value, nameof(DaysToKeepClosedAlarms));
    }

    /// <summary>
    /// Number of days to keep all other alarms
    /// </summary>
    public int DaysToKeepAllOtherAlarms
    {
        get => _daysToKeepAllOtherAlarms;
        set => SetProperty(ref _daysToKeepAllOtherAlarms, value, nameof(DaysToKeepAllOtherAlarms));
    }

    /// <summary>
    /// Enable/disable trace logging
    /// </summary>
    public bool TraceLoggingEnabled
    {
        get => _traceLoggingEnabled;
        set => SetProperty(ref _traceLoggingEnabled, value, nameof(TraceLoggingEnabled));
    }

    /// <summary>
    /// Shows that settings loading is in progress
    /// </summary>
    public bool IsLoading
    {
        get => _isLoading;

        set => SetProperty(ref _isLoading, value, nameof(IsLoading));
    }

    /// <summary>
    /// Shows that settings loading failed
    /// </summary>
    public bool LoadError
    {
        get => _loadError;

        set => SetProperty(ref _loadError, value, nameof(LoadError));
    }

    /// <summary>
    /// List of event type groups
    /// </summary>
    public ObservableCollection<EventGroupViewModel> EventGroups { get; }

    /// <summary>
    /// Predefined list of event type retention periods
    /// </summary>
    public ObservableCollection<RetentionValueModel> RetentionValues { get; }

    /// <summary>
    /// Check if 'Days to keep all other alarms' setting changed
    /// </summary>
    public bool HasAllOtherAlarmsRetentionChanges()
    {
        // The lock is taken again by HasAlarmRetentionChanges and HasGeneralChanges; the Monitor
        // lock is reentrant on one thread, so nesting is allowed.
        lock (_settingsLock)
        {
            return _originalSettings != null &&
                   _daysToKeepAllOtherAlarms != _originalSettings.OtherAlarmsRetentionPeriodDays;
        }
    }

    /// <summary>
    /// Check if 'Days to keep closed alarms' setting changed
    /// </summary>
    public bool HasClosedAlarmsRetentionChanges()
    {
        lock (_settingsLock)
        {
            return _originalSettings != null &&
                   _daysToKeepClosedAlarms != _originalSettings.ClosedAlarmsRetentionPeriodDays;
        }
    }

    /// <summary>
    /// Check if any of the necessary alarm manager settings where changed
    /// </summary>
    public bool HasAlarmRetentionChanges()
    {
        lock (_settingsLock)
        {
            return _originalSettings != null && (HasClosedAlarmsRetentionChanges() || HasAllOtherAlarmsRetentionChanges());
        }
    }

    /// <summary>
    /// Check if any of the necessary alarm server general options changed
    /// </summary>
    public bool HasGeneralChanges()
    {
        lock (_settingsLock)
        {
            return _originalSettings != null && (HasAlarmRetentionChanges() ||
                                                 _traceLoggingEnabled != _originalSettings.TraceEnabled);
        }
    }

    /// <summary>
    /// Check if any of the event retention settings where changed
    /// </summary>
    public bool HasEventRetentionChanges()
    {
        lock (_settingsLock)
        {
            // Unlike the alarm checks this does not depend on _originalSettings; with no groups
            // loaded it returns false.
            return EventGroups.Any(g => g.HasChanges());
        }
    }

    /// <summary>
    /// Check if any of the settings where changed
    /// </summary>
    public bool HasChanges()
    {
        lock (_settingsLock)
        {
            return HasGeneralChanges() || HasEventRetentionChanges();
        }
    }

    /// <summary>
    /// Export alarm server settings changed by user
    /// </summary>
    public GeneralSettings ExportSettings()
    {
        lock (_settingsLock)
        {
            return new GeneralSettings
            {
                DaysToKeepClosed = DaysToKeepClosedAlarms,
                DaysToKeepOther = DaysToKeepAllOtherAlarms,
                Trace = TraceLoggingEnabled
            };
        }
    }

    /// <summary>
    /// Export event retention settings changed by user
    /// </summary>
    public EventRetentions GetEventRetentions()
    {
        lock (_settingsLock)
        {
            List<EventRetention> eventRetentions = [];
            foreach (EventGroupViewModel g in EventGroups)
            {
                eventRetentions.AddRange(g.GetEventTypesRetentions());
            }

            return new EventRetentions
            {
                DefaultRetention = EventGroups.Select(g => g.GetEventRetention())
                    .Where(r => r.Id == Constants.DefaultRetentionGroupId).First().RetentionDays,
                EventGroupRetentions = EventGroups.Select(r => r.GetEventRetention()).Where(r => r != null && r.Id != Constants.DefaultRetentionGroupId).ToArray(),
                EventTypeRetentions = eventRetentions.ToArray()
            };
        }
    }

    /// <summary>
    /// Load alarm server settings and event retentions configuration
    /// </summary>
    private async void Load(Task<AlarmSettings> alarmSettingsTask, Task<List<EventTypeGroup>> eventGroupsTask,
        Task<List<EventType>> eventTypesTask, Task<EventRetentions> eventRetentionsTask,
        Task<EventRetentions> defaultEventRetentionsTask)
    {
        // IsLoading is cleared in the finally block whether loading succeeds, reports a load error
        // or throws.
        IsLoading = true;

        try
        {
            // Every task is awaited before anything is applied, so a single failed or null result
            // leaves the screen with nothing loaded.
            AlarmSettings alarmSettings = await alarmSettingsTask;
            List<EventTypeGroup> eventGroups = await eventGroupsTask;
            List<EventType> eventTypes = await eventTypesTask;
            EventRetentions eventRetentions = await eventRetentionsTask;
            EventRetentions defaultRetention = await defaultEventRetentionsTask;

            if (alarmSettings == null || eventGroups == null || eventTypes == null || eventRetentions == null ||
                defaultRetention == null)
            {
                LoadError = true;
                return;
            }

            // Event types in the external events group are dropped before grouping, so they never
            // appear in any group.
            eventTypes.RemoveAll(et => et.GroupID == Constants.ExternalEventsGroup);

            // remove the unknown event group when no event type belongs to it
            if (!eventTypes.Any(e => e.GroupID == Constants.UnknownEventGroup))
            {
                eventGroups.RemoveAll(g => g.ID == Constants.UnknownEventGroup);
            }

            lock (_settingsLock)
            {
                // Set before the properties below so the change checks compare against the values
                // just loaded, giving no changes right after load.
                _originalSettings = alarmSettings;

                DaysToKeepClosedAlarms = alarmSettings.ClosedAlarmsRetentionPeriodDays;
                DaysToKeepAllOtherAlarms = alarmSettings.OtherAlarmsRetentionPeriodDays;
                TraceLoggingEnabled = alarmSettings.TraceEnabled;

                // add default event type retention group name
                eventGroups.Add(new EventTypeGroup
                {
                    ID = Constants.DefaultRetentionGroupId,
                    Name = Strings.DefaultEventRetention
                });

                // load event group retentions
                foreach (EventTypeGroup group in eventGroups.PredefinedSortOrder())
                {
                    // A group with no own retention, or when EventGroupRetentions is null, falls
                    // back to the overall default retention days.
                    int retentionDays = eventRetentions.EventGroupRetentions?.FirstOrDefault(r => r.Id == group.ID)?.RetentionDays ?? eventRetentions.DefaultRetention;

                    // Load all event types in each group
                    IEnumerable<EventType> eventTypeList = eventTypes.Where(et => et.GroupID == group.ID);

                    EventGroupViewModel model = new(group, retentionDays, RetentionValues, eventTypeList, eventRetentions.EventTypeRetentions);
                    EventGroups.Add(model);
                }
            }
        }
        catch (Exception)
        {
            LoadError = true;
        }
        finally
        {
            IsLoading = false;
        }
    }

    /// <summary>
    /// Load default event type retentions and set all event group and event type retentions to default values
    /// </summary>
    private async void OnResetRetentionValues(Task<EventRetentions> defaultEventRetentionsTask)
    {
        // Returns silently when the defaults could not be fetched, leaving the current values
        // unchanged.
        EventRetentions defaultRetention = await defaultEventRetentionsTask;

        if (defaultRetention == null)
        {
            return;
        }

        lock (_settingsLock)
        {
            // ToDictionary throws on duplicate ids; a null retention array gives an empty dictionary.
            Dictionary<Guid, int> eventTypeRetentions = defaultRetention.EventTypeRetentions?.ToDictionary(r => r.Id, r => r.RetentionDays) ?? new Dictionary<Guid, int>();
            Dictionary<Guid, int> eventGroupRetentions = defaultRetention.EventGroupRetentions?.ToDictionary(r => r.Id, r => r.RetentionDays) ?? new Dictionary<Guid, int>();
            foreach (EventGroupViewModel g in EventGroups)
            {
                if (!eventGroupRetentions.TryGetValue(g.Id, out int retent))
                {
                    retent = defaultRetention.DefaultRetention;
                }

                g.SetRetentionValue(retent);

                foreach (EventTypeViewModel et in g.EventTypes)
                {
                    if (!eventTypeRetentions.TryGetValue(et.Id, out int retent1))
                    {
                        // Event types without a server default are marked -1 rather than taking
                        // the group value.
                        retent1 = -1; // not configured
                    }

                    et.SetRetentionValue(retent1);
                }
            }
        }
    }


    protected virtual void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // Set only when disposing is true, so a call with false has no effect and a later
            // Dispose(true) still cleans up.
            _disposed = true;
            foreach (EventGroupViewModel g in EventGroups)
            {
                g.Dispose();
            }

            // Cleared after disposing each group so the view no longer binds to disposed models.
            EventGroups.Clear();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
