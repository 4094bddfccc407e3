using VideoOS.Analytics.Events.Resources;
using VideoOS.Analytics.Events.Settings;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace VideoOS.Analytics.Events.Admin
{
    // Every part declares a VideoOS.Configuration namespace, which would hide this class here.
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// The item manager that is responsible for managing the Analytic events in the configuration.
    /// </summary>
    public class AnalyticsEventItemManager : ItemManager
    {
        /// <summary>
        /// Kind under which event items are stored and looked up in the configuration; changing it
        /// leaves existing items unreachable.
        /// </summary>
        internal static Guid ItemKind = new Guid("2E319F3E-0350-4DF1-90C6-633EAD31C117");

        /// <summary>
        /// Group shared by every event type this manager reports, tying them to the single group
        /// returned by GetKnownEventGroups.
        /// </summary>
        internal static Guid GroupId = new Guid("A96692C8-51B1-4F87-B12C-0D3D9CBFC5A4");

        private static AnalyticsEventItemManager _instance;
        private readonly object _itemsLock = new object();

        // Cached list of items
        private List<Item> _items;

        // Reference to the UserControl. Only needed if support for renaming items is implemented.
        private AnalyticsEventUserControl _userControl;

        // Flag to inform the UserControl that a new object rather than an old one is in progress.
        // This is currently used to only display the name in edit mode for new objects.
        private bool _newItemCreated;

        private object _regObj;

        /// <summary>
        /// Holds the most recently constructed manager; it is null until the constructor has run.
        /// </summary>
        internal static AnalyticsEventItemManager Instance
        {
            get
            {
                return _instance;
            }
        }

        private List<Item> Items
        {
            get
            {
                // The cache is built lazily under the lock, and callers get a copy so they can
                // iterate while items are added or removed.
                lock (_itemsLock)
                {
                    if (_items == null)
                    {
                        _items = new List<Item>();

                        // Note that this only reads the first level of children, not nested folders
                        var children = Configuration.Instance.GetItemConfigurations(AnaltyicsEventsDefinition.PluginId, null, ItemKind);
                        if (children != null)
                        {
                            foreach (var child in children)
                            {
                                _items.Add(new AnalyticsEventItem(child));
                            }
                        }
                    }
                    // A snapshot is returned, so changes to the returned list never reach the
                    // cache.
                    return _items.ToList();
                }
            }
        }

        #region Inherited ItemManager methods

        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public AnalyticsEventItemManager() : base()
        {
            _instance = this;
        }


        /// <summary>
        /// Initialization code to be performed at startup.
        /// </summary>
        public override void Init()
        {
            // Answers "Analytics.GetAnalyticsMessagesRequest" messages with the current list of
            // event definitions.
            _regObj = EnvironmentManager.Instance.RegisterReceiver(
                        GetAnalyticsMessagesHandler,
                        new MessageIdFilter("Analytics.GetAnalyticsMessagesRequest"));
        }

        /// <summary>
        /// Code to be performed at shutdown.
        /// </summary>
        public override void Close()
        {
            if (EnvironmentManager.Instance != null)
                EnvironmentManager.Instance.UnRegisterReceiver(_regObj);

            _regObj = null;

            // Dropping the cache forces a fresh read from the configuration if the manager is used
            // again.
            _items = null;
        }

        private object GetAnalyticsMessagesHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            List<AnalyticsMessageData> messages = new List<AnalyticsMessageData>();

            foreach (var item in Items)
            {
                // Items built by this manager carry a description; any other item is reported with
                // an empty one.
                if (item is AnalyticsEventItem rEventItem)
                {
                    messages.Add(new AnalyticsMessageData
                    {
                        Description = rEventItem.Description,
                        Id = rEventItem.Id,
                        Name = rEventItem.Name
                    });
                }
                else
                {
                    messages.Add(new AnalyticsMessageData
                    {
                        Description = string.Empty,
                        Id = item.FQID.ObjectId,
                        Name = item.Name
                    });
                }
            }
            return messages;
        }

        /// <summary>
        /// Indicates if the item on which context menu item is right-clicked is valid.
        /// </summary>
        /// <returns>True if the command is valid.</returns>
        public override bool IsContextMenuValid(string command)
        {
            return true;
        }

        /// <summary>
        /// Creates a <see cref="UserControl"/> and adds an event handler for <see cref="ItemManager.ConfigurationChangedByUser"/>.
        /// Create instances of the <see cref="UserControl"/> as you need it, do not cache them.
        /// No event handlers are added and you are responsible for refreshing contents of the <see cref="UserControl"/>.
        /// </summary>
        /// <returns><see cref="UserControl"/>to edit the data object of this plugin.</returns>
        public override UserControl GenerateDetailUserControl()
        {
            _userControl = new AnalyticsEventUserControl();
            _userControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;
            return _userControl;
        }

        /// <summary>
        /// Removes event handlers and releases <see cref="UserControl"/>
        /// </summary>
        public override void ReleaseUserControl()
        {
            if (_userControl != null)
            {
                _userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
                _userControl = null;
            }
        }

        /// <summary>
        /// Feeds user control with data from selected item.
        /// </summary>
        /// <param name="item">The item with the selected information.</param>
        public override void FillUserControl(Item item)
        {
            CurrentItem = item;
            var analyticsEventsNode = PluginManager.GetItemNode(ItemKind);

            // The new-item flag applies to the first fill only and is reset right after, so later
            // selections open in normal mode.
            _userControl.FillContent(CurrentItem as IAnalyticsEvent, _newItemCreated, HasEditRights(analyticsEventsNode));
            _newItemCreated = false;
        }

        /// <summary>
        /// This method must be overridden with a valid nothing selected condition, i.e. remove all data from the user control.
        /// </summary>
        public override void ClearUserControl()
        {
            CurrentItem = null;
            _userControl.ClearContent();
        }

        /// <summary>
        /// Validate and save changes in the <see cref="UserControl"/>.
        /// <para>Data in the <see cref="UserControl"/> should be validated and if correct saved to persistent storage.</para>
        /// </summary>
        /// <returns>True if validation success.</returns>

        public override bool ValidateAndSaveUserControl()
        {
            // Content is copied into the item only after validation passes and the item implements
            // the interface, so a failed check leaves the stored item unchanged.
            if (_userControl.ValidateContent(ItemNameExists) && CurrentItem is IAnalyticsEvent iae)
            {
                _userControl.GetContent(iae);
                Configuration.Instance.SaveItemConfiguration(AnaltyicsEventsDefinition.PluginId, CurrentItem);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used to make reports of the selected item.
        /// <para>If no properties exist in report, return null</para>
        /// </summary>
        /// <param name="item">The item to obtain properties for.</param>
        /// <returns><see cref="Dictionary{String,String}"/> where key is name of the property (readable for human) and string is the Value of the property.</returns>
        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            if (item is AnalyticsEventItem event_)
            {
                var rm = new ResourceManager("VideoOS.Analytics.Events.Admin.AnalyticsEventUserControl", Assembly.GetAssembly(typeof(AnalyticsEventItemManager)));

                Dictionary<string, string> list = new Dictionary<string, string>();
                // The report label reuses the form's description label text without its trailing
                // colon, so "Description:" becomes "Description".
                var detailName = rm.GetString("_lblDescr.Text", CultureInfo.CurrentUICulture).TrimEnd(':');
                list.Add(detailName, event_.Description);
                return list;
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Get the name of the current object.
        /// Default behaviour is to call the active <see cref="UserControl"/> method GetContentName.
        /// If renaming is not supported this behaviour could be overridden.
        /// </summary>
        /// <returns>Name of current object or empty string (never returns null). Default the object name is returned.</returns>
        public override string GetItemName()
        {
            return CurrentItem is not null ? CurrentItem.Name : string.Empty;
        }

        /// <summary>
        /// Set the name of the current object.
        /// Default behaviour is to call the active <see cref="UserControl"/> method SetContentName.
        /// If renaming is not supported then this behaviour should be overridden.
        /// </summary>
        /// <param name="name">Name to use.</param>
        public override void SetItemName(string name)
        {
            if (_userControl is not null)
                _userControl.DisplayName = name;
        }

        /// <inheritdoc/>
        public override Item CreateItem(Item parentItem, FQID suggestedFQID)
        {
            lock (_itemsLock)
            {
                // Clearing the current item first makes the uniqueness check compare against every
                // existing item.
                CurrentItem = null;
                var name = CreateUniqueItemName();
                suggestedFQID.ServerId = EnvironmentManager.Instance.CurrentSite.ServerId;
                suggestedFQID.ParentId = Guid.Empty;
                CurrentItem = new AnalyticsEventItem(suggestedFQID) { Name = name, Description = string.Empty };
                _newItemCreated = true;
                // Assumes the cache is already loaded; _items is null after ClearItemCache or
                // Close until Items is read.
                _items.Add(CurrentItem);
            }

            // Saved outside the lock so the configuration call does not block other cache readers.
            Configuration.Instance.SaveItemConfiguration(AnaltyicsEventsDefinition.PluginId, CurrentItem);
            return CurrentItem;
        }

        /// <inheritdoc/>
        public override void DeleteItem(Item item)
        {
            lock (_itemsLock)
                _items?.Remove(item);

            Configuration.Instance.DeleteItemConfiguration(AnaltyicsEventsDefinition.PluginId, item);
            CurrentItem = null;
        }

        /// <inheritdoc/>
        public override List<Item> GetItems()
        {
            return Items;
        }

        /// <inheritdoc/>
        public override Item GetItem(FQID fqid)
        {
            foreach (var item in Items)
            {
                // Matches on object id, folder type and kind; the server id is not compared.
                if (item.FQID.ObjectId == fqid.ObjectId && item.FQID.FolderType == fqid.FolderType && item.FQID.Kind == fqid.Kind)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Override this method to return a non-empty <see cref="Collection{EventType}"/> (note that some features in Smart Client will fail if you
        /// have an empty list or null).
        /// This method is fired when the Management Application starts up, when a new item is added, changed or removed
        /// or when a new DRARIVEL Plugin is installed / update to enable new types of EventTypes in new or existing DRARIVEL Plugins.
        /// </summary>
        /// <param name="culture"><see cref="CultureInfo"/> is relevant when plugin have strings in multiple languages.</param>
        /// <returns>Collection of EventTypes known by the Management Application.</returns>
        public override Collection<EventType> GetKnownEventTypes(CultureInfo culture)
        {
            // The cache is reset so the event types reflect the configuration as it is now,
            // including changes made elsewhere.
            ClearItemCache();
            var knownEvents = new Collection<EventType>();

            foreach (var item in Items)
            {
                var newItemEvent = new EventType()
                {
                    DefaultSourceKind = Kind.Camera,
                    GroupID = GroupId,
                    ID = item.FQID.ObjectId,
                    Message = item.Name,
                    SourceKinds = null
                };
                knownEvents.Add(newItemEvent);
            }

            return knownEvents;
        }

        /// <summary>
        /// Override this method to return a list of <see cref="EventGroup"/>. Note that EventGroups are only used
        /// in Smart Client to activate static grouping for the events configured in Management Application. Some events are grouped by default.
        /// To group events into custom group, add custom group to
        /// the <paramref name="culture"/> parameter and reference it by the <see cref="EventType.GroupID"/>.
        /// It is recommended to only reference the actual plugin by its reference in <see cref="EventGroup.ID"/>
        /// and a custom group if you want to divide the Plugin events into sub groups.
        /// Use the same <see cref="EventGroup.ID"/> in as many <see cref="EventGroup"/> and discern them by using
        /// custom strings in <see cref="EventGroup.Name"/>. A a specific culture string is an easy way to achieve localization.
        /// If <paramref name="culture"/> or <see cref="EventGroup.Name"/> is null then resource is loaded with the default constructor.
        /// </summary>
        /// <param name="culture"><see cref="CultureInfo"/> is relevant when plugin have strings in multiple languages.</param>
        /// <returns>Collection of EventGroups known by the Management Application.</returns>
        public override Collection<EventGroup> GetKnownEventGroups(CultureInfo culture)
        {
            var sourceEvent = new EventGroup
            {
                ID = GroupId,
                Name = StringResources.ResourceManager.GetString("AnalyticsEvents", culture)
            };

            // Exactly one group is returned, matching the GroupID set on every event type.
            return [sourceEvent];
        }


        #region Public AnalyticsEvents methods used by other classes

        /// <summary>
        /// Reset the item cache so that all items are read from the configuration the next time <see cref="GetItems"/> is called.
        /// Creates new list of items if needed.
        /// </summary>
        public virtual void ClearItemCache()
        {
            lock (_itemsLock)
                _items = null;
        }

        /// <summary>
        /// Add a new AnalyticsEvent item.
        /// Only the list in memory is updated, method does not save data to configuration server.
        /// If item is already in list, new item with same path is ignored.
        /// </summary>
        /// <param name="item">Analytic Event item.</param>
        /// <returns>True if item was added. False if item list contains item with the same path.</returns>
        public virtual bool AddItem(Item item)
        {
            lock (_itemsLock)
            {
                // Items is read first, which loads the cache so the _items.Add below cannot hit a
                // null list.
                if (!Items.Contains(item) && !ItemNameExists(item.Name))
                {
                    // An item carrying the current item's name is left unsaved until the user
                    // approves the edit.
                    if (CurrentItem == null || item.Name != CurrentItem.Name)
                    { // don't save current item until changes are approved
                        _items.Add(item);
                        Configuration.Instance.SaveItemConfiguration(AnaltyicsEventsDefinition.PluginId, item);
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region optional parts, only needed for support of multi-selection

        #region Class to support Multi-Select of AnalyticsEvent nodes

        /// <summary>
        /// Create overview of the items to support Multi-Select.
        /// </summary>
        /// <returns>List containing definition of the overview.</returns>
        public override List<ItemSummaryHeader> GetItemSummaryHeaders()
        {
            // On a site of server type "XPCO" no summary columns are offered.
            if (EnvironmentManager.Instance.CurrentSite is not null &&
                EnvironmentManager.Instance.CurrentSite.ServerId.ServerType == "XPCO")
            {
                return new List<ItemSummaryHeader>();
            }
            var list = new List<ItemSummaryHeader>();
            ItemSummaryHeader tmp = new ItemSummaryHeader
            {
                Name = StringResources.SummaryHeader_Name,
                Type = typeof(string)
            };
            list.Add(tmp);
            return list;
        }

        /// <summary>
        /// Provide values for the various columns.
        /// </summary>
        /// <param name="item">Item for which the summary is needed.</param>
        /// <returns>List of objects to present in the table.</returns>
        public override List<object> GetItemSummary(Item item)
        {
            var list = new List<object>();
            if (item is not null)
            {
                list.Add(item.Name); //0
            }
            return list;
        }

        /// <summary>
        /// Generates <see cref="UserControl"/> to be used as the background of the Management Client when the
        /// selection has more than one item from this Plugin.
        /// </summary>
        /// <returns>a <see cref="UserControl"/> to edit the data objects of this plugin.</returns>
        public override ItemNodeUserControl GenerateOverviewUserControl()
        {
            return null;
        }

        /// <summary>
        /// Save contents when changes have been made to multiple items.
        /// </summary>
        /// <param name="item">Item to store change for.</param>
        /// <param name="allValues">List of all values that are passed in</param>
        /// <param name="changedIndices">List of index to values that have changed</param>
        /// <param name="errIndex">Used to show what value was not correct.</param>
        /// <returns>True if validation success.</returns>
        public override bool ValidateAndSaveItemSummary(Item item, List<object> allValues, List<int> changedIndices, out int errIndex)
        {
            if (item is not null)
            {
                int i = 0;
                // Index 0 is the name column, the only column defined in GetItemSummaryHeaders.
                if (changedIndices.Contains(i++)) //0
                {
                    // The name is trimmed, so a name of spaces only counts as empty and is
                    // rejected.
                    var name = (allValues[0] as string ?? string.Empty).Trim();

                    if (name == string.Empty)
                    {
                        errIndex = 0;
                        throw new ValidateAndSaveDRARIVELException(StringResources.AnalyticsEvent_MessageEmpty);
                    }

                    // The duplicate check is skipped when the name is unchanged, so saving an item
                    // under its own name succeeds.
                    if (item.Name != name && ItemNameExists(name))
                    {
                        errIndex = 0;
                        throw new ValidateAndSaveDRARIVELException(StringResources.AnalyticsEvent_DuplicateMessage);
                    }

                    item.Name = name;
                }
                // The item is saved even when no column changed.
                Configuration.Instance.SaveItemConfiguration(AnaltyicsEventsDefinition.PluginId, item);
            }
            errIndex = -1;
            return true;
        }

        #endregion

        #endregion

        #region private methods

        private string CreateUniqueItemName()
        {
            var i = 0;
            var newName = StringResources.AnalyticsEvent_NewNodeName;
            // With base name N taken, the format string is tried with 1, 2, and so on, until a
            // free name is found.
            while (ItemNameExists(newName))
            {
                newName = string.Format(StringResources.AnalyticsEvent_NewNodeNameMultiple, ++i);
            }
            return newName;
        }

        private bool ItemNameExists(string name)
        {
            foreach (var item in Items)
            {
                // The current item is skipped, so an item being edited does not collide with its
                // own name.
                if (item != CurrentItem && item.Name == name)
                    return true;
            }
            return false;
        }

        private static bool HasEditRights(ItemNode analyticsEventsNode)
        {
            return analyticsEventsNode != null && SecurityAccess.DifferentiatedAdministrationRights.IsEditAllowed(analyticsEventsNode);
        }
        #endregion // private methods
    }
}
