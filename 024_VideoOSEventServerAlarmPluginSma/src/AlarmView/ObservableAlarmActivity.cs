/*
 * Wraps one entry of an alarm's history for data binding: a timestamp, an optional owner, and
 * either ready text or a key/value pair. The constructor overloads decide which of these are set.
 * On first read, Text turns a key/value pair into display text from string resources and caches it
 * in _comment. Time shows the stored date in the client's selected time zone, and Updated combines
 * an explicit flag with whether an update id was given; its setter raises PropertyChanged through
 * lock-free event accessors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.Platform;
using VideoOS.EventServer.AlarmPlugin.SmartClient;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    public class ObservableAlarmActivity : INotifyPropertyChanged
    {
        PropertyChangedEventHandler _propertyChanged;
        DateTime _date;
        /// <summary>
        /// Display text; stays null for key/value activities until Text fills it in.
        /// </summary>
        string _comment;
        /// <summary>
        /// Besides naming who acted, whether this is null decides in Text between the initial-value
        /// and the change wording.
        /// </summary>
        string _owner;
        string _key;
        string _value;
        /// <summary>
        /// Guid.Empty unless an overload taking updateId was used, which makes Updated read true.
        /// </summary>
        Guid _updateId;
        bool _updated;

        public ObservableAlarmActivity(string comment)
        {
            _comment = comment;
            _date = System.DateTime.Now.ToLocalTime();
        }

        public ObservableAlarmActivity(string comment, Guid updateId)
        {
            _comment = comment;
            _date = System.DateTime.Now.ToLocalTime();

            _updateId = updateId;
        }

        /// <summary>
        /// Leaves _comment null so Text builds it from key and value; a null owner here selects the
        /// initial-value wording.
        /// </summary>
        public ObservableAlarmActivity(DateTime date, string key, string value, string owner)
        {
            _date = date;
            _key = key;
            _value = value;
            _owner = owner;
        }

        public ObservableAlarmActivity(DateTime date, string key, string value, string owner, Guid updateId)
        {
            _date = date;
            _key = key;
            _value = value;
            _owner = owner;

            _updateId = updateId;
        }

        /// <summary>
        /// Owner is set to empty rather than null for these plain comments.
        /// </summary>
        public ObservableAlarmActivity(DateTime date, string comment)
        {
            _date = date;
            _comment = comment;
            _owner = string.Empty;
        }

        public ObservableAlarmActivity(DateTime date, string comment, Guid updateId)
        {
            _date = date;
            _comment = comment;
            _owner = string.Empty;

            _updateId = updateId;
        }

        public ObservableAlarmActivity(DateTime date, string comment, string owner)
        {
            _date = date;
            _comment = comment;
            _owner = owner;
        }

        public ObservableAlarmActivity(DateTime date, string comment, string owner, Guid updateId)
        {
            _date = date;
            _comment = comment;
            _owner = owner;

            _updateId = updateId;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Both accessors swap the delegate in a compare-and-exchange loop: if another thread
        /// replaced _propertyChanged between the read and the exchange, CompareExchange returns the
        /// newer delegate and the combine or remove is retried on it, so no subscription is lost
        /// without a lock.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler orig;
                PropertyChangedEventHandler tmp = _propertyChanged;
                do
                {
                    orig = tmp;
                    PropertyChangedEventHandler newEvent = (PropertyChangedEventHandler)Delegate.Combine(orig, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newEvent, orig);
                } while (tmp != orig);
            }

            remove
            {
                PropertyChangedEventHandler orig;
                PropertyChangedEventHandler tmp = _propertyChanged;
                do
                {
                    orig = tmp;
                    PropertyChangedEventHandler newEvent = (PropertyChangedEventHandler)Delegate.Remove(orig, value);
                    tmp = System.Threading.Interlocked.CompareExchange(ref _propertyChanged, newEvent, orig);
                } while (tmp != orig);
            }
        }

        #endregion

        public string Time
        {
            get
            {
                // ConvertTime reads _date by its Kind (Unspecified counts as local) and shifts it
                // to the zone chosen in the client, so the display follows changes of that zone.
                return TimeZoneInfo.ConvertTime(_date, ClientControl.Instance.SelectedTimeZoneInfo).ToShortTimeString();
            }
        }

        public Guid UpdateId
        {
            get 
            {
                return _updateId; 
            }
        }

        public DateTime DateTime
        {
            get 
            { 
                return _date; 
            }
        }

        public string Text
        {
            get
            {
                // Computed once and cached. Example: key "PriorityInt", value "3" and a null owner
                // format AlarmHistoryInitPriority with "3"; with an owner set,
                // AlarmHistoryPriorityChange is used.
                if (_comment == null)
                {
                    if (_key == "Comment")
                    {
                        _comment = _value;
                    }
                    else if (_owner == null)
                    {
                        _comment = String.Format(GetResourceStringFromKey(true), _value);
                    }                    
                    else
                    {
                        _comment = String.Format(GetResourceStringFromKey(false), _value);                        
                    }
                }
                return _comment;
            }
        }

        /// <summary>
        /// The Name and Int variants of category, priority and state share a format, and isInit
        /// picks initial or change wording. Unknown keys give an empty format, so Text becomes
        /// empty.
        /// </summary>
        private string GetResourceStringFromKey(bool isInit)
        {
            switch (_key)
            {
                case "AssignedTo":
                    return StringResources.AlarmHistoryAssignedToChange;

                case "CategoryName":
                case "CategoryInt":
                    if (isInit)
                        return StringResources.AlarmHistoryInitCategory;
                    else
                        return StringResources.AlarmHistoryCategoryToChange;

                case "PriorityName":
                case "PriorityInt":
                    if (isInit)
                        return StringResources.AlarmHistoryInitPriority;
                    else
                        return StringResources.AlarmHistoryPriorityChange;

                case "StateName":
                case "StateInt":
                    if (isInit)
                        return StringResources.AlarmHistoryInitState;
                    else
                        return StringResources.AlarmHistoryStateChange;

                case "ReasonCode":
                    return StringResources.AlarmHistoryReason;
                    
                default:
                    return string.Empty;
            }
        }

        public bool Updated
        {
            get
            {
                // Activities without an update id always count as updated, so setting false has no
                // visible effect for them.
                return _updated || (_updateId == Guid.Empty);
            }

            set
            {
                _updated = value;

                NotifyPropertyChanged("Updated");
            }
        }

        public string Owner
        {
            get { return _owner; }
        }

        #region Protected Methods

        /// <summary>
        /// Raises PropertyChanged with this instance as sender; does nothing when no handler is
        /// subscribed.
        /// </summary>
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
