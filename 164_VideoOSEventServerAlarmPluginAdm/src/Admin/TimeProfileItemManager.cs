/*
 * Admin item manager for time profiles. It keeps a lazily loaded cache of profiles keyed by object
 * id, shows one profile at a time in a detail control, and creates, saves, renames and deletes
 * profiles through the configuration manager. Every cache read or change goes through one lock
 * object. The cache is dropped on Close and whenever the connection state changes, so the next
 * access reloads it. Saving from the control runs validate, then copy from the control, then save;
 * the summary grid path checks and saves its single Name column itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Central.ClientControl.Controls.TimeProfile;
using VideoOS.EventServer.AlarmPlugin.Admin.Util;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;


namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    using Message = VideoOS.Platform.Messaging.Message;
    public class TimeProfileItemManager : ItemManager
    {
        /// <summary>
        /// Serialized empty calendar, used as the initial TimeXML of the detail control that the
        /// designer code builds.
        /// </summary>
        internal const string EmptyTimeProfileXml = "<SOAP-ENV:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:clr=\"http://schemas.microsoft.com/soap/encoding/clr/1.0\" SOAP-ENV:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><SOAP-ENV:Body><a1:CalendarInfoStreamerAllProps id = \"ref-1\" xmlns:a1=\"http://schemas.microsoft.com/clr/nsassem/Infragistics.Win.UltraWinSchedule/Infragistics2.Win.UltraWinSchedule.v10.2\"><AllowRecurringAppointments>true</AllowRecurringAppointments></a1:CalendarInfoStreamerAllProps></SOAP-ENV:Body></SOAP-ENV:Envelope>";

        private TimeProfileItemUserControl _userControl;
        private object _timeProfileItemsLock = new object();
        private Dictionary<Guid, TimeProfileItem> _timeProfileItems;

        /// <summary>
        /// Set by each constructor call, so it refers to the most recently created manager.
        /// </summary>
        internal static TimeProfileItemManager Instance { get; private set; }

        public Dictionary<Guid, TimeProfileItem> TimeProfileItems
        {
            get
            {
                // Double-checked load. The outer test skips the lock once the cache is loaded, and
                // the inner test stops two threads that both saw null from loading twice.
                if (_timeProfileItems == null)
                {
                    lock (_timeProfileItemsLock)
                    {
                        if (_timeProfileItems == null)
                        {
                            _timeProfileItems = ConfigurationManager.Instance.GetTimeProfiles();
                        }
                    }
                }
                // If loading yields null, each call returns a new empty dictionary that is not
                // stored, so anything added to it is lost and the next call tries to load again.
                return _timeProfileItems ?? new Dictionary<Guid, TimeProfileItem>();
            }
        }

        public TimeProfileItemManager()
        {
            Instance = this;
        }

        public override void Init()
        {
            ConfigurationManager.Instance.ConnectionStateChanged += new EventHandler(ConnectionStateChangedHandler);
        }

        public override void Close()
        {
            base.Close();

            ClearItemCache();

            // Removing a newly built delegate works because delegates compare equal by target and
            // method.
            ConfigurationManager.Instance.ConnectionStateChanged -= new EventHandler(ConnectionStateChangedHandler);
        }

        public override UserControl GenerateDetailUserControl()
        {
            // Detaches the previous control's change event first, so an old control no longer
            // raises changes through this manager.
            if (_userControl != null)
                ReleaseUserControl();

            _userControl = new TimeProfileItemUserControl();
            _userControl.ConfigurationChangedByUser += base.ConfigurationChangedByUserHandler;

            return _userControl;
        }

        public override void ReleaseUserControl()
        {
            if (_userControl != null)
            {
                _userControl.ConfigurationChangedByUser -= base.ConfigurationChangedByUserHandler;
                _userControl = null;
            }
        }

        public override void ClearUserControl()
        {
            if (_userControl != null)
                _userControl.ClearContent();

            // With CurrentItem cleared, ValidateAndSaveUserControl and GetItemName treat nothing
            // as selected.
            CurrentItem = null;
        }

        public override void FillUserControl(Item item)
        {
            if (item is TimeProfileItem && _userControl != null)
            {
                CurrentItem = item;

                using (new WaitCursor())
                {
                    _userControl.FillContent(item as TimeProfileItem);
                }
            }
        }

        public override bool ValidateAndSaveUserControl()
        {
            if (CurrentItem is TimeProfileItem && _userControl != null)
            {
                using (new WaitCursor())
                {
                    // ValidateContent reports failure by throwing, which skips the copy and the
                    // save below.
                    if (!_userControl.ValidateContent(CurrentItem.Name, IsUniqueTimeProfileName))
                    {
                        return false;
                    }

                    _userControl.GetContent(CurrentItem as TimeProfileItem);

                    ConfigurationManager.Instance.SaveTimeProfileDefinition(CurrentItem as TimeProfileItem);
                }
            }
            // When no time profile is selected or there is no control, nothing is saved and the
            // call still reports success.
            return true;
        }

        public override string GetItemName()
        {
            if (CurrentItem is TimeProfileItem)
            {
                return CurrentItem.Name;
            }
            else
            {
                return "";
            }
        }

        public override void SetItemName(string name)
        {
            if (_userControl != null)
                _userControl.DisplayName = name;
        }

        public override Item CreateItem(Item parentItem, FQID suggestedFQID)
        {
            using (new WaitCursor())
            {
                // The lock is held across naming, creating and caching, so two creates cannot pick
                // the same free name. Monitor locks are re-entrant, so the getter's own lock on
                // this object does not block.
                lock (_timeProfileItemsLock)
                {
                    string displayName = ConfigurationManager.GetUniqueItemName(StringResources.NewTimeProfileItemName, StringResources.NewTimeProfileItemNameNum, TimeProfileItems.Values);
                    CurrentItem = ConfigurationManager.Instance.CreateTimeProfileDefinition(displayName);
                    if (CurrentItem != null)
                    {
                        // Dictionary.Add throws if the new object id is already cached.
                        TimeProfileItems.Add(CurrentItem.FQID.ObjectId, CurrentItem as TimeProfileItem);
                    }
                }

                return CurrentItem;
            }
        }

        public override void DeleteItem(Item item)
        {
            CurrentItem = null;

            if (item is TimeProfileItem)
            {
                using (new WaitCursor())
                {
                    // The profile is removed on the server first; if that call throws, the cached
                    // entry stays.
                    ConfigurationManager.Instance.DeleteTimeProfileDefinition(item.FQID.ObjectId);

                    lock (_timeProfileItemsLock)
                    {
                        TimeProfileItems.Remove(item.FQID.ObjectId);
                    }
                }
            }
        }

        public override bool IsContextMenuValid(string command)
        {
            return ConfigurationManager.Instance.IsConnected;
        }

        public override List<Item> GetItems()
        {
            lock (_timeProfileItemsLock)
            {
                return new List<Item>(TimeProfileItems.Values);
            }
        }

        public override List<Item> GetItems(Item parentItem)
        {
            // Time profiles form a flat list, so no item has children.
            return new List<Item>();
        }

        public override Item GetItem(FQID fqid)
        {
            TimeProfileItem item;
            // Read under the lock; returns null if the id is not cached.
            lock (_timeProfileItemsLock)
            {
                TimeProfileItems.TryGetValue(fqid.ObjectId, out item);
            }
            return item;
        }

        public override List<ItemSummaryHeader> GetItemSummaryHeaders()
        {
            return new List<ItemSummaryHeader>()
            {
                new ItemSummaryHeader() { Name = StringResources.Name, Type = typeof(string) },
            };
        }

        public override List<object> GetItemSummary(Item item)
        {
            TimeProfileItem timeProfileItem = item as TimeProfileItem;
            if (timeProfileItem != null)
            {
                return new List<object>()
                {
                    timeProfileItem.Name
                };
            }
            else
            {
                return new List<object>();
            }
        }

        public override bool ValidateAndSaveItemSummary(Item item, List<object> allValues, List<int> changedIndices, out int errIndex)
        {
            TimeProfileItem timeProfileItem = item as TimeProfileItem;
            if (timeProfileItem != null)
            {
                using (new WaitCursor())
                {
                    int index = 0;
                    // Index 0 is the Name column, matching the single header from
                    // GetItemSummaryHeaders.
                    if (changedIndices.Contains(index))
                    {
                        // A null or non-string value becomes empty and is then rejected.
                        // Surrounding spaces are trimmed before the checks.
                        string name = (allValues[index] as string ?? string.Empty).Trim();
                        if (name == string.Empty)
                        {
                            errIndex = index;
                            throw new ValidateAndSaveDRARIVELException(string.Format(StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.Name));
                        }
                        // Uniqueness is checked only when the name actually changes, so keeping a
                        // profile's own name passes.
                        if (item.Name != name)
                        {
                            if (!IsUniqueTimeProfileName(name))
                            {
                                errIndex = index;
                                throw new ValidateAndSaveDRARIVELException(StringResources.TimeProfileNotUniqueName);
                            }
                        }
                        int maxNameLength = UserControlTimeProfileInfo.NAME_MAX_LENGTH;
                        // A name longer than NAME_MAX_LENGTH keeps only its first NAME_MAX_LENGTH
                        // characters. The uniqueness check above ran on the full name.
                        timeProfileItem.Name = name.Length > maxNameLength ? name.Substring(0, maxNameLength) : name;
                    }

                    // The profile is saved even when no column changed.
                    ConfigurationManager.Instance.SaveTimeProfileDefinition(timeProfileItem);
                }
            }

            errIndex = -1;
            return true;
        }

        /// <summary>
        /// Signature of IsUniqueTimeProfileName, which is handed to the control's ValidateContent.
        /// </summary>
        public delegate bool IsUniqueNameDelegate(string name);

        #region Private methods

        private void ClearItemCache()
        {
            lock (_timeProfileItemsLock)
            {
                // Setting the field to null is what makes the TimeProfileItems getter reload on
                // its next access.
                _timeProfileItems = null;
            }
        }

        private bool IsUniqueTimeProfileName(string name)
        {
            lock (_timeProfileItemsLock)
            {
                foreach (TimeProfileItem item in TimeProfileItems.Values)
                {
                    // string.Equals is ordinal and case-sensitive, so names that differ only in
                    // case count as unique. The caller's own item is not excluded, which is why
                    // callers only ask when the name has changed.
                    if (item.Name.Equals(name))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        private void ConnectionStateChangedHandler(object sender, EventArgs e)
        {
            // When connection changes, the items cache is cleared and tree is refreshed, so that all tree nodes are re-fetched afterwards
            ClearItemCache();
            // The tree refresh is sent only when an environment manager exists; the cache is
            // cleared either way.
            if (EnvironmentManager.Instance != null)
            {
                EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.ApplicationRefreshTreeViewCommand, Kind.TimeProfile));
            }
        }

        #endregion
    }
}
