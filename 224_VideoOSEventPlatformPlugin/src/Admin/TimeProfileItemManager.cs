/*
 * Admin-side item manager for time profiles: it keeps a lazily loaded, lock-guarded cache of
 * TimeProfileItem objects keyed by object id and filled from ConfigurationManager. Create, delete,
 * get and summary edits go through that cache and through the ConfigurationManager calls that
 * persist each change. One detail user control at a time is generated, filled from CurrentItem,
 * validated and written back on save, and released before it is replaced. Init subscribes to
 * connection changes, which drop the cache and ask the tree to refresh; Close drops the cache and
 * unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;

using VideoOS.Event.PlatformPlugin.Resources;
using VideoOS.Event.PlatformPlugin.Resources.Strings;
using VideoOS.Event.PlatformPlugin.Shared;

using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;


namespace VideoOS.Event.PlatformPlugin.Admin
{
	/// <summary>
	/// Specific implementation of ItemManager.
	/// Note: the work in VideoOSAdmin will be done in multiple threads.
	/// You will need to be aware of threading issues, especially if you save any state in the ItemManager object.
	/// </summary>
	public class TimeProfileItemManager : ItemManager
	{
		/// <summary>
		/// Set by each constructor call, so it refers to the most recently constructed manager.
		/// </summary>
		internal static TimeProfileItemManager Instance { get; private set;}

		public TimeProfileItemManager()
		{
			Instance = this;
		}

		public override void Init()
		{
			// Paired with the unsubscribe in Close; a connection change clears the cached items so
			// that the next read reloads them.
			ConfigurationManager.Instance.ConnectionStateChanged += ConnectionStateChangedHandler;
		}

		public override void Close()
		{
			base.Close();

			// Dropping the cache makes the next TimeProfileItems read fetch the profiles again.
			ClearItemCache();

			// unregister for notification - 
			ConfigurationManager.Instance.ConnectionStateChanged -= ConnectionStateChangedHandler;
		}

		#region User controls (generate, release, and inject http/other data)

		// User control which collects the data for configuration
		private TimeProfileItemUserControl _userControl;

		public override UserControl GenerateDetailUserControl()
		{
			// Releasing first removes the handler from any previous control, so only the new
			// control's changes reach this manager.
			if (_userControl != null)
				ReleaseUserControl();

			_userControl = new TimeProfileItemUserControl();

			_userControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;

			return _userControl;
		}

		public override void ReleaseUserControl()
		{
			if (_userControl != null)
			{
				_userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
				_userControl = null;
			}
		}

		public override void ClearUserControl()
		{
			if (_userControl != null)
			{
                _userControl.ClearContent();
			}
            // CurrentItem is cleared even when no control exists, so a later save finds nothing to
            // write and returns true.
            CurrentItem = null;

		}

		public override void FillUserControl(Item item)
        {
            // Items of any other type are ignored and leave CurrentItem unchanged.
            if (item is TimeProfileItem && _userControl != null)
            {
                // no need to clone anything here
                CurrentItem = item;
                using(new WaitCursor())
                    _userControl.FillContent(item as TimeProfileItem);  
            }
		}

		public override bool ValidateAndSaveUserControl()
		{
			// With no current time profile or no control, nothing is saved and true is returned;
			// false comes only from failed validation.
			if ((CurrentItem as TimeProfileItem) != null && _userControl != null)
			{
                // save cirrent user control info
                using (new WaitCursor())
                {
                    // The uniqueness check is passed as a delegate, so the control can test a
                    // typed name against the cached profiles.
                    if (!_userControl.ValidateContent(CurrentItem.Name, new IsUniqueNameDelegate(IsUniqueTimeProfileName)))
                        return false;

                    // The control's values are copied into the cached item before that item is
                    // persisted.
                    _userControl.GetContent(CurrentItem as TimeProfileItem);
                    ConfigurationManager.Instance.SaveTimeProfileDefinition(CurrentItem as TimeProfileItem);
                }
			}
			return true;
		}

        public override string GetItemName()
        {
            if (CurrentItem is TimeProfileItem)
                return CurrentItem.Name;

            // An empty string is returned when no time profile is current.
            return "";
        }

        public override void SetItemName(string name)
        {
            // called after the name box looses focus
            if (_userControl != null)
                _userControl.DisplayName = name;
        }

		#endregion

		#region interface impl

        /// <summary>
        /// Creates a new time profile with a unique name and adds it to the item cache.
        /// </summary>
        /// <param name="parentItem"></param>
        /// <param name="suggestedFQID"></param>
        /// <returns></returns>
        public override Item CreateItem(Item parentItem, FQID suggestedFQID)
        {
            using (new WaitCursor())
            {
                // The lock is held across name generation, creation and insertion, so a second
                // create waits and sees the first one's new name in the cache.
                lock (_timeProfileItemsLock)
                {
                    string newName = ConfigurationManager.Instance.GetUniqueItemName(StringResources.NewTimeProfileItemName,
                                                                                 StringResources.NewTimeProfileItemNameNum,
                                                                                 TimeProfileItems.Values);
                    CurrentItem = ConfigurationManager.Instance.CreateTimeProfileDefinition(newName);
                    // A null result from the configuration call adds nothing to the cache and is
                    // returned as is.
                    if (CurrentItem != null)
                        TimeProfileItems.Add(CurrentItem.FQID.ObjectId, CurrentItem as TimeProfileItem);
                }
            }

            return CurrentItem;
        }

        public override void DeleteItem(Item item)
        {
            // CurrentItem is cleared before deleting, so no later save can target the removed
            // profile.
            CurrentItem = null;

            if (item as TimeProfileItem != null)
            {
                using (new WaitCursor())
                {
                    // The profile is removed from the configuration first and from the cache
                    // second, under the lock.
                    ConfigurationManager.Instance.DeleteTimeProfileDefinition(item.FQID.ObjectId);
                    lock (_timeProfileItemsLock)
                        TimeProfileItems.Remove(item.FQID.ObjectId);
                }
            }
        }

		public override bool IsContextMenuValid(string command)
		{
            // The command string is not consulted; every context menu entry is valid exactly while
            // a connection exists.
            return ConfigurationManager.Instance.IsConnected;
		}


		public override List<Item> GetItems()
		{
            List<Item> items;
            
            // only return copy of items list, not the items itself.
            lock (_timeProfileItemsLock)
            {
                // A new list is built so that callers can enumerate it while other threads change
                // the cache.
                items = new List<Item>(TimeProfileItems.Values);
            }
            
            return items;
		}

		/// <summary>
		/// Time profiles have no children, so an empty list is returned for any parent.
		/// </summary>
		public override List<Item> GetItems(Item parentItem)
		{
            // should never be anything
            return new List<Item>();
		}

		public override Item GetItem(FQID fqid)
		{
            TimeProfileItem item;

            // Read under the lock; a missing id returns null.
            lock (_timeProfileItemsLock)
                TimeProfileItems.TryGetValue(fqid.ObjectId, out item);
            
            return item;
		}

        // only return the Name Header in the list.
        public override List<ItemSummaryHeader> GetItemSummaryHeaders()
        {
            return new List<ItemSummaryHeader>() { new ItemSummaryHeader() { Name = StringResources.Name, Type = typeof(string) } };
        }

        public override List<object> GetItemSummary(Item item)
        {
            TimeProfileItem timeProfileItem = item as TimeProfileItem;
            if (timeProfileItem != null)
            {
                // The single value lines up with the single Name header.
                return new List<object>() { timeProfileItem.Name };
            }
            return new List<object>();
        }

        public override bool ValidateAndSaveItemSummary(Item item, List<object> allValues, List<int> changedIndices, out int errIndex)
        {
            TimeProfileItem timeProfileItem = item as TimeProfileItem;
            if (timeProfileItem != null)
            {
                using (new WaitCursor())
                {
                    // displayed name
                    int type = 0;
                    // Index 0 is the Name column, the only summary field; if it did not change,
                    // the item is still saved.
                    if (changedIndices.Contains(type))
                    {
                        // A missing or non-string value counts as empty, and trimming turns "
                        // Night " into "Night".
                        string name = (allValues[type] as string ?? string.Empty).Trim();

                        // validate all attributes
                        if (name == string.Empty)
                        {
                            errIndex = type;
                            throw new ValidateAndSaveDRARIVELException(string.Format(StringResources.AlarmDefinitionFieldMustBeSpecified, StringResources.Name));
                        }
                        // Uniqueness is checked only when the name really changed, because the
                        // item's own unchanged name would otherwise match itself.
                        if (item.Name != name)
                        {
                            if (!IsUniqueTimeProfileName(name))
                            {
                                errIndex = type;
                                throw new ValidateAndSaveDRARIVELException(StringResources.TimeProfileNotUniqueName);
                            }
                        }

                        // save name
                        int maxLen = Central.ClientControl.Controls.TimeProfile.UserControlTimeProfileInfo.NAME_MAX_LENGTH;
                        // Names longer than NAME_MAX_LENGTH are cut to that many characters
                        // instead of being rejected.
                        timeProfileItem.Name = name.Length > maxLen ? name.Substring(0, maxLen) : name;
                    }

                    // save all to the API
                    ConfigurationManager.Instance.SaveTimeProfileDefinition(timeProfileItem);
                }
            }

            // Success, including a non-time-profile item left untouched, reports -1 as the error
            // index.
            errIndex = -1;
            return true;
        }

		#endregion interface impl

		
        public Dictionary<Guid, TimeProfileItem> TimeProfileItems
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the cache is loaded,
                // and the inner test stops a waiting thread from loading a second time.
                if (_timeProfileItems == null)
                {
                    lock (_timeProfileItemsLock) // make only one call, the rest waits for it
                    {
                        if (_timeProfileItems == null)
                        {
                            _timeProfileItems = ConfigurationManager.Instance.GetTimeProfiles();
                        }
                    }
                }

                // If the load produced null, each read returns a fresh empty dictionary, and the
                // field stays null so the next read tries to load again.
                return _timeProfileItems ?? new Dictionary<Guid, TimeProfileItem>();
            }
        }
        private Dictionary<Guid, TimeProfileItem> _timeProfileItems;
        private object _timeProfileItemsLock = new object(); // Item Cache lock


		#region private methods
        public delegate bool IsUniqueNameDelegate(string name);

        private void ClearItemCache()
        {
            lock (_timeProfileItemsLock)
            {
                _timeProfileItems = null;
            }
        }

        private bool IsUniqueTimeProfileName(string name)
        {
            lock (_timeProfileItemsLock)
            {
                // The TimeProfileItems getter may take the same lock again, which a Monitor lock
                // allows for the thread that owns it. String.Equals is ordinal and case-sensitive,
                // so "Night" and "night" count as different names.
                foreach (var pair in TimeProfileItems)
                    if (pair.Value.Name.Equals(name))
                        return false;
            }
            return true;
        }

        private void ConnectionStateChangedHandler(object sender, EventArgs e)
        {
            ClearItemCache();
            // The refresh message, tagged with Kind.TimeProfile, is sent only when an environment
            // manager exists.
            if (EnvironmentManager.Instance != null)
                EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.ApplicationRefreshTreeViewCommand, Kind.TimeProfile));
        }

		#endregion


	}
}
