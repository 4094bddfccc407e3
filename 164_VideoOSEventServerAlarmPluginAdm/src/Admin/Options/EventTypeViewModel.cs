/*
 * Holds the editable retention of one event type, which either overrides its group with a day
 * count or follows the group. It offers a local list made of the shared retention values plus a
 * follow-group entry worth -1. A collection-changed handler mirrors every later addition to the
 * shared list into that local list. A value of -1 means no stored override, and GetEventRetention
 * returns null for it. Dispose removes the handler from the shared list.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using VideoOS.EventServer.AlarmPlugin.Admin.Resources;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin.Options
{
    /// <summary>
    ///     Model of <see cref="EventType" /> to be shown in settings UI.
    /// </summary>
    internal class EventTypeViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Sentinel meaning "follow group"; also the starting value when no stored retention
        /// exists.
        /// </summary>
        private const int FollowGroupValue = -1;

        private readonly int _originalValue;
        private RetentionValueModel _selectedRetention;
        private bool _disposed;

        public EventTypeViewModel(EventType eventType,
            EventRetention eventRetention,
            ObservableCollection<RetentionValueModel> retentionValues)
        {
            if (eventType == null)
            {
                throw new ArgumentNullException(nameof(eventType));
            }

            // -1 is allowed as the follow-group value; anything lower is rejected.
            if (eventRetention != null && eventRetention.RetentionDays < -1)
            {
                throw new ArgumentOutOfRangeException(nameof(eventRetention));
            }

            if (retentionValues == null)
            {
                throw new ArgumentNullException(nameof(retentionValues));
            }

            Id = eventType.ID;
            _originalValue = eventRetention?.RetentionDays ?? FollowGroupValue;
            Name = eventType.Message;
            IsReadOnly = eventRetention?.IsReadOnly ?? false;
            RetentionValues = retentionValues;
            // A copy of the shared values with the follow-group entry appended, so only this
            // type's list offers that choice.
            LocalRetentionValues = new ObservableCollection<RetentionValueModel>(retentionValues)
            {
                new RetentionValueModel(Strings.FollowGroup, FollowGroupValue)
            };
            // Keeps LocalRetentionValues in step when the group or any sibling adds a value to the
            // shared list.
            RetentionValues.CollectionChanged += RetentionValues_CollectionChanged;
            SetRetentionValue(_originalValue);
        }

        public Guid Id { get; }
        public string Name { get; }
        public bool IsReadOnly { get; }
        public ObservableCollection<RetentionValueModel> RetentionValues { get; }
        public ObservableCollection<RetentionValueModel> LocalRetentionValues { get; }

        public RetentionValueModel SelectedRetention
        {
            get => _selectedRetention;
            set => SetProperty(ref _selectedRetention, value, nameof(SelectedRetention));
        }

        public string NewValue
        {
            set
            {
                if (int.TryParse(value, out var intValue))
                {
                    SetRetentionValue(intValue);
                }
            }
        }

        public bool HasChanges()
        {
            if (SelectedRetention == null)
            {
                return false;
            }

            // Comparing against -1 means moving from "follow group" to a day count, or back,
            // counts as a change.
            return SelectedRetention.Value != _originalValue;
        }

        public EventRetention GetEventRetention()
        {
            var intValue = SelectedRetention?.Value ?? _originalValue;
            if (intValue == FollowGroupValue)
            {
                // No need to save setting to server, since event follows group setting.
                return null;
            }

            return new EventRetention
            {
                Id = Id,
                RetentionDays = intValue,
                IsReadOnly = IsReadOnly
            };
        }

        public void SetRetentionValue(int value)
        {
            if (value > 32767)
            {
                value = 32767;
            }

            // Searches the local list so -1 matches the follow-group entry. A new value is added
            // to the shared list, not the local one, and the handler then copies it into this list
            // and into every subscribed sibling's list.
            var existingValue = LocalRetentionValues.FirstOrDefault(rv => rv.Value == value);

            if (existingValue == null)
            {
                existingValue = new RetentionValueModel(value);
                RetentionValues.Add(existingValue);
            }

            SelectedRetention = existingValue;
        }

        private void RetentionValues_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only added items are mirrored; removals from the shared list are not reflected here.
            foreach (var retentionValue in e.NewItems.OfType<RetentionValueModel>())
            {
                LocalRetentionValues.Add(retentionValue);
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
                _disposed = true;

                // Without this, the shared list would keep a reference to this object and keep
                // updating its local list after disposal.
                RetentionValues.CollectionChanged -= RetentionValues_CollectionChanged;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
