using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Admin
{
    /// <summary>
    /// The ItemManager interface consists of a number of methods that are used when dealing with the Admin application and associated views.
    /// </summary>
    public class ItemManager
    {
        /// <summary>
        /// Starts null, so SetItemName and GetItemName throw until FillUserControl or the
        /// CurrentItem setter supplies an item; ClearUserControl sets it back to null.
        /// </summary>
        private Item _currentItem;
        private AdminTabBehaviour _tabBehaviour;
        /// <summary>
        /// Starts at zero unless a subclass assigns it through the setter.
        /// </summary>
        private int _summaryUpdateInterval;

        /// <summary>
        /// Event handler for configuration which is changed by the user.
        /// Primarily used for the existing Advanced Configuration
        /// </summary>
        public event EventHandler ConfigurationChangedByUser;
        /// <summary>
        /// Holds the handlers that PushConfigurationChangedEventHandler parked; it holds one saved
        /// set, not a stack.
        /// </summary>
        private event EventHandler ConfigurationChangedByUserPushed;

        /// <summary>
        /// Flag that indicates if checksum for report should include personal data or not
        /// </summary>
        public bool ExcludePersonalDataFromConfigReport { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ItemManager()
        {
            ;
        }

        /// <summary>
        /// Called when the ItemManager class is initialized
        /// </summary>
        public virtual void Init()
        {
            ;
        }

        /// <summary>
        /// Called when the ItemManager class is closed
        /// </summary>
        public virtual void Close()
        {
            ;
        }

        /// <summary>
        /// callback of the ConfigurationChangedByUser event
        /// </summary>
        public void ConfigurationChangedByUserHandler(object sender, EventArgs e)
        {
            // The null check keeps a raise with no subscribers from throwing; the event is read
            // twice, so this is not guarded against a handler being removed on another thread in
            // between.
            if (ConfigurationChangedByUser != null)
            {
                // Sender and args are passed through unchanged, so subscribers see the original
                // source rather than this manager.
                ConfigurationChangedByUser(sender, e);
            }
        }
        /// <summary>
        /// Pushes a new ConfigurationChangedByUserHandler to point the event to callback.  
        /// a sender is responsible for a backup and restore ConfigurationChangedByUser and after finish set to null ConfigurationChangedByUserPushed 
        /// </summary>
        public void PushConfigurationChangedEventHandler()
        {
            // Order matters: the current handlers are saved before the event is cleared, otherwise
            // they would be lost.
            ConfigurationChangedByUserPushed = ConfigurationChangedByUser;
            // Raises through ConfigurationChangedByUserHandler do nothing while the handlers are
            // parked.
            ConfigurationChangedByUser = null;
        }

        /// <summary>
        /// Pops ConfigurationChangedByUserHandler from stack  
        /// </summary>
        public void PopConfigurationChangedEventHandler()
        {
            // Whatever was subscribed between push and pop is overwritten here, not merged with
            // the saved handlers.
            ConfigurationChangedByUser = ConfigurationChangedByUserPushed;
            // A second pop without a new push leaves the event null and drops every handler.
            ConfigurationChangedByUserPushed = null;
        }

        /// <summary>
        /// Current Item for ItemManager
        /// </summary>
        public Item CurrentItem
        {
            get { return _currentItem; }
            set { _currentItem = value; }
        }

        /// <summary>
        /// There is no sub-structure
        /// </summary>
        /// <returns>Default UserControl</returns>
        public virtual UserControl GenerateDetailUserControl()
        {
            // Returns a fresh empty control on every call, so callers get a new instance each
            // time.
            return new UserControl();
        }

        /// <summary>
        /// If there is no sub-structure, there are no detailed user controls.
        /// </summary>
        /// <returns>Default list of DetailedUserControl</returns>
        public virtual List<DetailedUserControl> GenerateDetailUserControlList()
        {
            // An empty list, not null, so callers can enumerate the result without a null check.
            return new List<DetailedUserControl>();
        }

        /// <summary>
        /// Generates the overview usercontrol that is shown in the upper right corner of the admin plugin, when the item is selected in the
        /// tree view.
        /// </summary>
        /// <returns>New instance of an empty <see cref="ItemNodeUserControl"/>.</returns>
        public virtual ItemNodeUserControl GenerateOverviewUserControl()
        {
            return new ItemNodeUserControl();
        }

        /// <summary>
        /// Releases any additional resource held on to.
        /// </summary>
        public virtual void ReleaseUserControl()
        {
            ;
        }

        /// <summary>
        /// there is no UserControl for this node's children in the add-wizard
        /// </summary>
        /// <returns>default null</returns>
        public virtual UserControl GenerateAddUserControl(Item parentItem, FQID suggestedFQID)
        {
            // Null means the add wizard shows no control for this node's children.
            return null;
        }

        /// <summary>
        /// Indicates whether the detail controls should be enabled when no item is selected
        /// </summary>
        /// <remarks>
        /// This flag is used by the Administration Client to determine whether or not the detail 
        /// controls should be grayed out when no item is selected. This is typically used to make
        /// sure that users cannot add new items without specifying a parent. Actions like editing 
        /// summary information, i.e. when no item is selected, are unaffected.
        /// </remarks>
        public virtual bool DisableUserControlWhenNoItemIsSelected => true;

        /// <summary>
        /// Retrieves a localized version of every string displayed by the Plugin.
        /// </summary>
        /// <remarks>
        /// If any strings are to be displayed outside of the <see cref="UserControl"/>s, then these 
        /// must be retrieved from this method.
        /// </remarks>
        /// <param name="culture">The locale of the Administration Client.</param>
        /// <returns>A dictionary containing as keys the original strings of the plugin and as values their matching translation.</returns>
        public virtual Dictionary<string, string> GetTranslationDictionary(CultureInfo culture)
        {
            // Null rather than an empty dictionary, so callers must check for null before looking
            // up strings.
            return null;
        }

        /// <summary>
        /// Called when user clicks on Next button in Add Wizard. 
        /// This allows the ItemManager to validate what was entered and enable/disable
        /// the Next &amp; Finish buttons
        /// </summary>
        /// <param name="addUserControl"></param>
        /// <returns>True if the UserControl values are valid</returns>
        public virtual bool ValidateAddUserControl(UserControl addUserControl)
        {
            // Accepting by default lets the add wizard move on when a subclass does no validation.
            return true;
        }

        /// <summary>
        /// Fills the current extended/external usercontrol with the values matching the current Item
        /// </summary>
        public virtual void FillUserControl(Item item)
        {
            // Stored even when null, so FillUserControl() with no item also clears the current
            // item.
            _currentItem = item;
            // Logs only when a real item arrives without an override; the no-item call stays
            // silent.
            if (item != null)
                EnvironmentManager.Instance.Log(false, GetType().Name + ".FillUserControl", "Not implemented - UI may not be correct");
        }

        /// <summary>
        /// Fills the user control without an item (used to enable/disable buttons (back/save/undo) when tree selection changes)
        /// </summary>
        public virtual void FillUserControl()
        {
            // Overrides of FillUserControl(Item) may assume a non-null item; a
            // NullReferenceException from them is swallowed so the no-item refresh never fails.
            try
            {
                // Dispatches virtually, so a subclass override receives null here.
                FillUserControl(null);
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Clears values for selected item
        /// </summary>
        public virtual void ClearUserControl()
        {
            // The item is cleared before logging, so it is gone even if the log call throws.
            _currentItem = null;
            // The true flag is the opposite of the one used in FillUserControl; its meaning is set
            // by Log.
            EnvironmentManager.Instance.Log(true, GetType().Name + ".ClearUserControl", "Not implemented - UI may not be correct");
        }

        /// <summary>
        /// Sets the name on the CurrentItem
        /// </summary>
        /// <remarks>
        /// Used by Init of UserControl, to set the name to the original Caption supplied when
        /// the UserControl was constructed.
        /// </remarks>
        public virtual void SetItemName(string name)
        {
            // Throws NullReferenceException if no item has been set.
            _currentItem.Name = name;
        }

        /// <summary>
        /// Retrieves the name of the CurrentItem.
        /// </summary>
        /// <returns></returns>
        public virtual string GetItemName()
        {
            // Throws NullReferenceException if no item has been set.
            return _currentItem.Name;
        }

        /// <summary>
        /// Retrieves the list of children for the tree. Returns empty list if the tree has no root.
        /// </summary>
        /// <returns>Empty list</returns>
        public virtual List<Item> GetItems()
        {
            return new List<Item>();
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <param name="parentItem">The parent item.</param>
        /// <returns></returns>
        public virtual List<Item> GetItems(Item parentItem)
        {
            // Only a null parent reaches the root-level GetItems(); any real parent gets an empty
            // child list.
            if (parentItem != null) return new List<Item>();
            // An override of GetItems() is reached through this path when no parent is given.
            return GetItems();
        }

        /// <summary>
        /// Returns an item by fqid if it is in the tree, null otherwise
        /// </summary>
        /// <param name="fqid">fqid of item to find</param>
        /// <returns>null</returns>
        public virtual Item GetItem(FQID fqid)
        {
            // Null also means the item is not in the tree, so callers cannot tell an unknown fqid
            // from this default.
            return null;
        }

        /// <summary>
        /// Called before switching to a new item in the tree when changes had been made to the item (dirty).
        /// </summary>
        /// <remarks>
        /// An opportunity to Save any in-process changes to the selected item.
        /// If the returned bool is false an error message box is displayed and selection change is not made.
        /// This method is also called when the user chooses to save from the prompt when attempting to close the AdminControl object,
        /// the (Form) Close() method this ItemManager is attached to will only be invoked when this method returns true.
        /// </remarks>
        /// <returns>True if the selection change/form close is allowed</returns>
        public virtual bool ValidateAndSaveUserControl()
        {
            // Returning true allows the selection change or close; false blocks it and shows an
            // error.
            return true;
        }

        /// <summary>
        /// Validates and saves the item summary.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="allValues">All values.</param>
        /// <param name="changedIndices">The changed indices.</param>
        /// <param name="errIndex">Index of the err.</param>
        /// <returns></returns>
        public virtual bool ValidateAndSaveItemSummary(Item item, List<object> allValues, List<int> changedIndices, out int errIndex)
        {
            // Minus one marks "no failing value"; the out parameter must be assigned on every
            // path.
            errIndex = -1;

            // Only true, as nothing is checked here.
            return true;
        }

        /// <summary>
        /// Gets the summary headers to display for this item
        /// </summary>
        /// <returns>Empty list</returns>
        public virtual List<ItemSummaryHeader> GetItemSummaryHeaders()
        {
            // With no headers, the summary view has no columns to show.
            return new List<ItemSummaryHeader>();
        }

        /// <summary>
        /// Gets the summary for the item
        /// </summary>
        /// <returns>Empty list</returns>
        public virtual List<object> GetItemSummary(Item item)
        {
            // Overrides should return values in the same order as the headers from
            // GetItemSummaryHeaders.
            return new List<object>();
        }
        /// <summary>
        /// Interval at which the Admin app should request summary updates for the
        /// current summary view. This feature can be used to display live state etc for summary data
        /// for use fx when user is livemonitoring the status of a server, or selected an overview where it
        /// is appropriate to have event data constantly updated.
        /// </summary>
        public virtual int SummaryUpdateInterval {
            // Zero by default; the interval's unit and the handling of zero are decided by the
            // Admin app.
            get { return _summaryUpdateInterval; }
            set { _summaryUpdateInterval = value; }
        }

        /// <summary>
        /// Overriding the method allows a plugin to produce a list of additional properties
        /// to be added to the configuration report
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>Dictionary with configuration report properties, null if no additional properties</returns>
        public virtual Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            // Null rather than empty means no extra properties for the report.
            return null;
        }

        /// <summary>
        /// This method is used for determining if a context menu command for an item should be
        /// made visible or not. For server states, is used to determine if "Disconnect" should
        /// be made visible.
        /// </summary>
        /// <param name="command">Command specified in GetContextMenu</param>
        /// <returns></returns>
        public virtual bool IsContextMenuValid(string command)
        {
            // True keeps every command visible unless a subclass hides it.
            return true;
        }

        /// <summary>
        /// Gets a collection of ContextMenuItems. Can be empty. If null is returned this triggers
        /// the Windows default contextmenu behaivour for the item.
        /// </summary>
        /// <param name="item">Item for which the context menu is to be generated</param>
        /// <remarks>
        /// If this method is called with a null item value, an instance of an EmptyCollection with the Count property
        /// value 0 is expected to be returned.
        /// </remarks>
        /// <returns></returns>
        public virtual System.Collections.ObjectModel.Collection<ContextMenuItem> GetContextMenu(Item item = default)
        {
            // Always non-null here, even for a null item, which matches the empty-collection rule
            // in the remarks; returning null would instead trigger the default menu.
            return new System.Collections.ObjectModel.Collection<ContextMenuItem>();
        }

        /// <summary>
        /// Controls how the Tabs in Admin Application appears; before you click on an item
        /// they can either appear as individual Tabs for each interested item or as a single
        /// Group Tab.
        /// </summary>
        public virtual AdminTabBehaviour TabBehaviour
        {
            // Defaults to Group, the first enum value, until set.
            get { return _tabBehaviour; }
            set { _tabBehaviour = value; }
        }

        /// <summary>
        /// Creates and returns an item without a parent
        /// </summary>
        /// <param name="parentItem"></param>
        /// <param name="suggestedFQID"></param>
        /// <returns>Does not return</returns>
        public virtual Item CreateItem(Item parentItem, FQID suggestedFQID)
        {
            // The base class cannot create items, so subclasses that allow adding must override
            // this.
            throw new NotImplementedException("CreateItem not implemented");
        }

        /// <summary>
        /// Creates and returns an item using the UserControl supplied with the ItemManager
        /// </summary>
        /// <param name="parentItem"></param>
        /// <param name="suggestedFQID"></param>
        /// <param name="addUserControl"></param>
        /// <returns>Does not return</returns>
        public virtual Item CreateItem(Item parentItem, FQID suggestedFQID, UserControl addUserControl)
        {
            // Subclasses using an add control must override this overload separately, as it does
            // not fall back to the other.
            throw new NotImplementedException("CreateItem not implemented");
        }

        /// <summary>
        /// Special method needed for deleting top-level objects on the common tree - specifically is called after user has confirmed the delete
        /// and the method is called instead of Environment.RemoveItem for all children.
        /// </summary>
        /// <param name="item"></param>
        public virtual void DeleteItem(Item item)
        {
            // Throws unless overridden, so deleting a top-level item needs a subclass
            // implementation.
            throw new NotImplementedException("DeleteItem not implemented");
        }

        /// <summary>
        /// Override this method to indicate the list of all supported events.
        /// </summary>
        /// <returns></returns>
        [Obsolete("Do not use this method. Use GetKnownEventTypes(CultureInfo culture)")]
        public virtual Collection<string> GetKnownEventTypes()
        {
            // Kept only for compatibility; the culture-aware overload does not call this one.
            return new Collection<string>();
        }
        /// <summary>
        /// Override this method to indicate the list of all supported events.
        /// </summary>
        /// <returns></returns>
        public virtual Collection<EventType> GetKnownEventTypes(CultureInfo culture)
        {
            // Null, unlike the empty collections from the sibling methods, so callers must check
            // for null.
            return null;
        }

        /// <summary>
        /// Returns a collection of EventGroup for UI display
        /// </summary>
        /// <returns></returns>
        public virtual Collection<EventGroup> GetKnownEventGroups(CultureInfo culture)
        {
            // An empty collection means no event groups to display.
            return new Collection<EventGroup>();
        }

        /// <summary>
        /// Override this method to indicate the list of all supported states.
        /// </summary>
        /// <returns></returns>
        public virtual Collection<StateGroup> GetKnownStateGroups(CultureInfo culture)
        {
            // An empty collection means no state groups are reported.
            return new Collection<StateGroup>();
        }

        /// <summary>
        /// Override this methods to indicate the state of each device
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public virtual OperationalState GetOperationalState(Item item)
        {
            // Every item reports Ok unless overridden.
            return OperationalState.Ok;
        }

        /// <summary>
        /// Method that can return details on the state of the item. The details/description is displayed in admin tools.
        /// </summary>
        /// <remarks>
        /// This method is called by the Admininistration client UI to retrieve a message describing the current operational state
        /// of the item. The message is displayed in the hover popup window next to the item in the UI, and will also be used for generation of
        /// the system report.
        /// 
        /// Returning null from this method indicates that this ItemManager has no state description capability; a message will then be displayed
        /// indicating that the specific device should be examined for state information.
        /// 
        /// Overwriting GetItemStatusDetails(Item item, string language) is prefered over overwriting this method, as that one is language-aware
        /// </remarks>
        /// <param name="item"></param>
        /// <returns></returns>
        [Obsolete("Do not use this method. Overwrite GetItemStatusDetails(Item item, string language) instead")]
        public virtual string GetItemStatusDetails(Item item)
        {
            // Null means there is no state description, so the UI shows its generic message.
            return null;
        }

        /// <summary>
        /// Method that can return details on the state of the item. The details/description is displayed in admin tools.
        /// </summary>
        /// <remarks>
        /// This method is called by the Administration client UI to retrieve a message describing the current operational state
        /// of the item. The message is displayed in the hover popup window next to the item in the UI, and will also be used for generation of
        /// the system report. The language parameter provides information on the language configured in Management Client / Management Application.
        /// 
        /// Returning null or an empty string from this method indicates that this ItemManager has no state description capability; then a message
        /// should be displayed indicating that all details regarding the device state should be consulted. Please make sure the strings returned are in the
        /// locale configured in the Management Client / Management Application. 
        /// </remarks>
        /// <param name="item">the item to be inspected</param>
        /// <param name="language">the language configured in Management Client / Management Application</param>
        /// <returns>The result of GetItemStatusDetails(Item item)</returns>
        public virtual string GetItemStatusDetails(Item item, string language)
        {
            // Forwards to the obsolete overload so older subclasses that override only it keep
            // working; the language argument is dropped.
            return GetItemStatusDetails(item);
        }

        /// <summary>
        /// Generates a custom user control for a plugin to present details for an Alarm or Log entry preview.
        /// </summary>
        /// <remarks>
        /// The AlarmAndEventManager Control can be used as a starting point to cover most standard event/alarm display properties.
        /// </remarks>
        /// <param name="fqid">The fqid.</param>
        /// <param name="alarmOrBaseEvent">The alarm or base event.</param>
        /// <returns>Null by default</returns>
        public virtual UserControl GenerateAlarmPreviewUserControl(FQID fqid, object alarmOrBaseEvent)
        {
            return null;
        }


        /// <summary>
        /// Defines how the tabs in the Admin application should appear. Individual tabs
        /// are when a new tab is created for each property of an item, and Group Tabs
        /// is when there is only one tab for all items of the same type.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "The build server incorrectly gives an error")]
        public enum AdminTabBehaviour
        {
            /// <summary>
            /// Group Tab
            /// </summary>
            Group,

            /// <summary>
            /// Individual Tab
            /// </summary>
            Individual,

            /// <summary>
            /// The item manager gives the tabs itself, through the detail user controls it creates
            /// </summary>
            ManagerDefined,

            /// <summary>
            /// Only the main tab, with no property tabs
            /// </summary>
            MainOnly,

            /// <summary>
            /// Group tabs whose changes are verified and saved when another tab is selected (the
            /// administration client's platform item view, 080, checks for it)
            /// </summary>
            VerifyAndSaveOnTabChange

        }

        /// <summary>
        /// Describes an item summary header
        /// </summary>
        public struct ItemSummaryHeader
        {

            /// <summary>
            /// The display name of the header
            /// </summary>
            public string Name;

            /// <summary>
            /// The data type of the header
            /// </summary>
            public Type Type;

            /// <summary>
            /// Whether the item summary header is read only.
            /// </summary>
            public bool ReadOnly;
        }
    }
}
