/*
 * Holds the editable retention setting of one event group, and of the event types inside it, for a
 * settings UI. The constructor selects the group's starting value from a retention list it shares
 * with its event type view models. It then builds one child per event type in natural order,
 * matching each to its stored retention by id. Edits arrive through NewValue or SelectedRetention,
 * and HasChanges and the two Get methods compare or export the values for saving. Dispose disposes
 * the children so they stop listening to the shared list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
    /// <summary>
    ///     Model of <see cref="EventTypeGroup" /> to be shown in settings UI.
    /// </summary>
    internal class EventGroupViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Retention days the group had when loaded. It is the baseline for HasChanges and the
        /// fallback when nothing is selected.
        /// </summary>
        private readonly int _originalValue;
        private bool _isExpanded;
        private RetentionValueModel _selectedRetention;
        private bool _disposed;

        public EventGroupViewModel(EventTypeGroup eventTypeGroup,
            int originalValue,
            ObservableCollection<RetentionValueModel> retentionValues,
            IEnumerable<EventType> eventTypes,
            IEnumerable<EventRetention> eventRetentions)
        {
            if (eventTypeGroup == null)
            {
                throw new ArgumentNullException(nameof(eventTypeGroup));
            }

            if (originalValue < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(originalValue));
            }

            if (retentionValues == null)
            {
                throw new ArgumentNullException(nameof(retentionValues));
            }

            if (eventTypes == null)
            {
                throw new ArgumentNullException(nameof(eventTypes));
            }

            Id = eventTypeGroup.ID;
            _originalValue = originalValue;
            Name = eventTypeGroup.Name;
            RetentionValues = retentionValues;
            // Runs before the children are built, so a new value it adds to the shared list is
            // already in the list each child copies.
            SetRetentionValue(_originalValue);
            // eventRetentions may be null; then every child gets a null retention and starts on
            // the follow-group choice.
            EventTypes = eventTypes.NaturalSortOrder().Select(et => new EventTypeViewModel(et, eventRetentions?.FirstOrDefault(r => r.Id == et.ID), RetentionValues)).ToList();

            IsExpanded = false;
            ToggleIsExpanded = new DelegateCommand(_ => IsExpanded = !IsExpanded);
        }

        public Guid Id { get; }

        public System.Windows.Input.ICommand ToggleIsExpanded { get; }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                // An empty group stays collapsed because expanding is refused when it has no event
                // types; collapsing is always allowed.
                if (value && !EventTypes.Any())
                {
                    return;
                }

                SetProperty(ref _isExpanded, value, nameof(IsExpanded));
            }
        }

        public string Name { get; }
        public ObservableCollection<RetentionValueModel> RetentionValues { get; }
        public IList<EventTypeViewModel> EventTypes { get; }

        public RetentionValueModel SelectedRetention
        {
            get => _selectedRetention;
            set => SetProperty(ref _selectedRetention, value, nameof(SelectedRetention));
        }

        public string NewValue
        {
            set
            {
                // Text that is not an integer is ignored and leaves the selection unchanged.
                if (int.TryParse(value, out var intValue))
                {
                    SetRetentionValue(intValue);
                }
            }
        }

        public EventRetention GetEventRetention()
        {
            return new EventRetention
            {
                Id = Id,
                RetentionDays = SelectedRetention?.Value ?? _originalValue
            };
        }

        public IEnumerable<EventRetention> GetEventTypesRetentions()
        {
            // Children that follow the group return null and OfType drops them, so only overridden
            // event types are exported.
            return EventTypes.Select(et => et.GetEventRetention()).OfType<EventRetention>();
        }

        public void SetRetentionValue(int value)
        {
            // Values above 32767 are capped, so 40000 becomes 32767.
            if (value > 32767)
            {
                value = 32767;
            }

            // Reuses an entry with the same value so the shared list gets no duplicate. Otherwise
            // a new entry is appended, which also reaches every child subscribed to the list.
            var existingValue = RetentionValues.FirstOrDefault(rv => rv.Value == value);

            if (existingValue == null)
            {
                existingValue = new RetentionValueModel(value);
                RetentionValues.Add(existingValue);
            }

            SelectedRetention = existingValue;
        }

        public bool HasChanges()
        {
            return HasGroupChanges() || HasEventTypesChanges();
        }

        private bool HasGroupChanges()
        {
            // Having nothing selected counts as no change.
            if (SelectedRetention == null)
            {
                return false;
            }

            return SelectedRetention.Value != _originalValue;
        }

        private bool HasEventTypesChanges()
        {
            return EventTypes.Any(et => et.HasChanges());
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Set before the children are disposed, so a repeated Dispose call returns early.
                _disposed = true;

                foreach (var vm in EventTypes)
                {
                    vm.Dispose();
                }

                EventTypes.Clear();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
