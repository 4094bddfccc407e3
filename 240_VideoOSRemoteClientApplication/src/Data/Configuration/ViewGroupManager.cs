/*
 * Keeps the client's in-memory tree of view groups, groups, views and view items and keeps it in
 * step with the server. Loading fetches the tree asynchronously into ViewGroupDataInfo records.
 * ReadData turns those records into objects and wires ItemAdded and ItemRemoved, so later
 * additions and removals are recorded per parent id in _updatedItemCollection. SaveViewGroup turns
 * those records and the dirty flags into an ordered list of deferred server calls, which a
 * dedicated thread runs one by one, reporting failures through the client message controller.
 * Service-channel notifications go the other way: the changed item is fetched from the server and
 * applied on the UI dispatcher, with several of those changes wrapped in
 * IgnoreAddedRemovedItemsBegin/End so they are not saved back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using static VideoOS.RemoteClient.Application.Controllers.ClientMessageController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using static VideoOS.RemoteClient.Application.Controllers.ServiceChannelController;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Data.ViewLayouts;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.PerformanceCounters;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Common;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Data.ServiceChannelData;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using Resources = VideoOS.RemoteClient.Application.Data.Configuration.resources.Strings;
using ResourcesManagers = VideoOS.RemoteClient.Application.Managers.Resources.Strings;
using ResourcesControllers = VideoOS.RemoteClient.Application.Controllers.resources.Strings;
using ResourcesUICommon = VideoOS.RemoteClient.Application.UI.Common.resources.Strings;
using Action = VideoOS.RemoteClient.Data.ServiceChannelData.Action;
using VideoOS.UI.Common.IoC.DoNotUse;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// Implements IDisposable to stop the save thread and release its wake-up event. The thread
    /// loops until _running turns false, so Close or Dispose has to be called before the manager is
    /// dropped.
    /// </summary>
    public class ViewGroupManager : IDisposable
    {
        /// <summary>
        /// Deepest nesting allowed when pasting groups. It is compared against the parent-hop level
        /// from GetViewGroupContaining plus the depth of the pasted subtree.
        /// </summary>
        public static readonly int MaxLevels = 8;
        /// <summary>
        /// Length cap used only by CreateUniqueName when it appends a numeric suffix.
        /// </summary>
        private static readonly int MaxCharsInName = 50;
        /// <summary>
        /// Fixed id of the view group that stands for an offline project. The project-file rename
        /// handler finds that group by this id.
        /// </summary>
        internal static readonly Guid OfflineRootViewGroupId = new Guid("8B736995-0B4C-4498-AD5E-7923BD1667AE");
        /// <summary>
        /// Lowercase prefixes that Translate looks for, each followed by a dot, in full display
        /// names and replaces with localized text.
        /// </summary>
        internal static readonly string ServerViewGroupSharedName = "shared";
        internal static readonly string ServerViewGroupPrivateName = "private";
        /// <summary>
        /// Upper bound on how many views CreateDefaultCameraView builds, however many cameras
        /// exist.
        /// </summary>
        internal static readonly int MaximumDefaultViewsCreated = 25;

        /// <summary>
        /// Name of the XML attribute that marks which client wrote an item. ReadSubGroups strips it
        /// on load, and ReadXMLData checks and strips it on service-channel changes.
        /// </summary>
        private static readonly string SMARTCLIENT_ID_XML_STRING = "smartClientId";

        /// <summary>
        /// Used only on the save thread's general exception path; other paths log through
        /// Application.Logger.
        /// </summary>
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Raised for additions below the top level too once AddViewGroupEventListeners has run,
        /// because FireAddItem subscribes to each group it sees added.
        /// </summary>
        public event ConfigurationItemList.ConfigurationItemListEventHandler AddItem;
        public event ConfigurationItemList.ConfigurationItemListEventHandler RemoveItem;

        /// <summary>
        /// Server command controller captured in the constructor and used for every fetch, create,
        /// update and delete.
        /// </summary>
        private IViewServerCommunication _viewServerCommunication;

        /// <summary>
        /// Dedicated thread running SaveViewGroupThread. It starts in the constructor and leaves
        /// its loop only after Close clears _running.
        /// </summary>
        private Thread _saveThread;
        /// <summary>
        /// Records items added or removed under each parent id between saves.
        /// UpdateAddedAndRemovedItems turns its entries into create and delete calls, and
        /// SetViewGroups resets it.
        /// </summary>
        private UpdatedItemCollection _updatedItemCollection = new();
        /// <summary>
        /// Top-level list of ViewGroup objects. SetViewGroups replaces the instance, so anyone
        /// holding the old ViewGroups reference keeps the old list.
        /// </summary>
        protected ConfigurationItemList _viewGroups;
        protected IApplicationController _applicationController;
        protected IControllerManager _controllerManager;

        /// <summary>
        /// Holds copied ViewData or GroupDataExtented between CopyConfigItemToClipboard and
        /// PasteToConfigItemFromClipboard.
        /// </summary>
        protected ViewGroupClipboardManager _clipBoardManager;

        /// <summary>
        /// Guards AddViewGroupEventListeners and RemoveViewGroupEventListeners so that FireAddItem
        /// and FireRemoveItem are subscribed at most once.
        /// </summary>
        private bool _viewGroupEventListernersAdded = false;
        /// <summary>
        /// Fixed message id shared by ShowError and RemoveError, so RemoveError can clear the save
        /// error that ShowError posted.
        /// </summary>
        protected readonly string _errorMessageId = "FA77C6D3-07E9-4021-9653-2E9E12597FF6";

        /// <summary>
        /// Signalled by SaveViewGroup and Close to wake the save thread before its one-second wait
        /// ends.
        /// </summary>
        private AutoResetEvent _resetEvent = new AutoResetEvent(false);
        /// <summary>
        /// Synchronized wrapper, because SaveViewGroup enqueues on caller threads while the save
        /// thread dequeues.
        /// </summary>
        private readonly Queue _requests = Queue.Synchronized(new Queue());
        /// <summary>
        /// Volatile because the save thread and the service-channel handlers read it while Close
        /// clears it from another thread. Once it is false, those loops stop and dispatcher
        /// callbacks return without touching the tree.
        /// </summary>
        private volatile bool _running = true;

        /// <summary>
        /// Clipboard form of a group: the group's own serialized data plus its child groups and
        /// views. GetGroupDataRecursive builds it, and CreateGroupWithNewIds turns it back into
        /// objects.
        /// </summary>
        private class GroupDataExtented : GroupData
        {
            public List<GroupDataExtented> Groups { get; set; }
            public List<ViewData> Views { get; set; }

            public GroupDataExtented(Guid id, string xml, string description, DateTime lastModified) : base(id, xml, description, lastModified)
            {
            }
        }

        [DebuggerDisplay("{ViewGroup.DisplayName} actions: {ActionsToPerform.Count}")]
        private class SaveRequest
        {
            /// <summary>
            /// The save thread calls each entry with a token and waits for it synchronously, in
            /// list order.
            /// </summary>
            public List<Func<CancellationToken, Task>> ActionsToPerform { get; set; }
            public ViewGroup ViewGroup { get; set; }

            public SaveRequest()
            {
                ActionsToPerform = new List<Func<CancellationToken, Task>>();
            }
        }

        /// <summary>
        /// Read once at construction. When true, any view update in a save also forces every group
        /// of that view group to be re-sent.
        /// </summary>
        private bool _backwardCompatibleViewUpdate = VideoOS.Shared.ClientApplicationConfiguration.BackwardCompatibleViewUpdate;


        /// <summary>
        /// Starts the save thread at once, so save requests are consumed even before event
        /// listeners are added or data is loaded.
        /// </summary>
        public ViewGroupManager(IControllerManager controllerManager)
        {
            _applicationController = controllerManager.ApplicationController;
            // Starts empty; SetViewGroups fills it after loading.
            _viewGroups = new ConfigurationItemList(null);
            _controllerManager = controllerManager;
            _clipBoardManager = new ViewGroupClipboardManager();
            _viewServerCommunication = _controllerManager.ServerCommandController;
            _saveThread = new Thread(SaveViewGroupThread);
            _saveThread.Start();
        }

        /// <summary>
        /// Clears _running and signals the event so a waiting save thread wakes and leaves its
        /// loop. Requests still queued at that point are not run, and later service-channel
        /// callbacks become no-ops.
        /// </summary>
        internal void Close()
        {
            _running = false;
            _resetEvent.Set();
        }

        /// <summary>
        /// Always calls Close. Only when disposing does it also dispose the wake-up event and null
        /// the field, which a second Dispose call then skips.
        /// </summary>
        private void Dispose(bool disposing)
        {
            Close();
            if (disposing && _resetEvent != null)
            {
                _resetEvent.Dispose();
                _resetEvent = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When the offline project file changes, renames the offline root view group to the file
        /// name without extension and raises ViewGroupModified for it. For a file named Lobby.xml
        /// the group's DisplayName becomes Lobby. Only the first matching group is changed, and
        /// nothing happens if no group matches.
        /// </summary>
        private void ApplicationController_ProjectFileNameChangeEvent(object sender, ProjectFileNameChangeEventArgs e)
        {
            Guid offlineViewGroupId = OfflineRootViewGroupId;

            foreach (ViewGroup viewGroup in _viewGroups)
            {
                if (viewGroup.Id.Equals(offlineViewGroupId))
                {
                    viewGroup.DisplayName = Path.GetFileNameWithoutExtension(e.ProjectFileName);
                    ViewGroupEventArgs args = new(viewGroup);

                    Application.ControllerManager.ApplicationController.ViewGroupModified(args);
                    break;
                }
            }
        }

        /// <summary>
        /// Subscribes to the tree-list events, project-file renames and the three service-channel
        /// change feeds. Each source is skipped when its controller is null. It is paired with
        /// RemoveEventListeners, which must see the same controllers.
        /// </summary>
        internal void AddEventListeners()
        {
            AddViewGroupEventListeners();

            if (_controllerManager != null)
            {
                if (_controllerManager.ApplicationController != null)
                {
                    _controllerManager.ApplicationController.ProjectFileNameChangeEvent += ApplicationController_ProjectFileNameChangeEvent;
                }

                if (_controllerManager.ServiceChannelController != null)
                {
                    _controllerManager.ServiceChannelController.ViewChanged += ServiceChannelController_ViewChanged;
                    _controllerManager.ServiceChannelController.ViewGroupChanged += ServiceChannelController_ViewGroupChanged;
                    _controllerManager.ServiceChannelController.ViewItemChanged += ServiceChannelController_ViewItemChanged;
                }
            }
        }

        /// <summary>
        /// Mirror of AddEventListeners; in C#, removing a handler that was never added has no
        /// effect.
        /// </summary>
        internal void RemoveEventListeners()
        {
            RemoveViewGroupEventListeners();

            if (_controllerManager != null)
            {
                if (_controllerManager.ApplicationController != null)
                {
                    _controllerManager.ApplicationController.ProjectFileNameChangeEvent -= ApplicationController_ProjectFileNameChangeEvent;
                }

                if (_controllerManager.ServiceChannelController != null)
                {
                    _controllerManager.ServiceChannelController.ViewChanged -= ServiceChannelController_ViewChanged;
                    _controllerManager.ServiceChannelController.ViewGroupChanged -= ServiceChannelController_ViewGroupChanged;
                    _controllerManager.ServiceChannelController.ViewItemChanged -= ServiceChannelController_ViewItemChanged;
                }
            }
        }

        /// <summary>
        /// Hooks only the top-level list; FireAddItem extends the subscription to groups as they
        /// are added.
        /// </summary>
        private void AddViewGroupEventListeners()
        {
            if (_viewGroupEventListernersAdded == false)
            {
                _viewGroups.AddItem += new ConfigurationItemList.ConfigurationItemListEventHandler(FireAddItem);
                _viewGroups.RemoveItem += new ConfigurationItemList.ConfigurationItemListEventHandler(FireRemoveItem);
                _viewGroupEventListernersAdded = true;
            }
        }

        private void RemoveViewGroupEventListeners()
        {
            if (_viewGroupEventListernersAdded)
            {
                // A new delegate instance still removes the earlier subscription, because delegate
                // equality compares target and method.
                _viewGroups.AddItem -= new ConfigurationItemList.ConfigurationItemListEventHandler(FireAddItem);
                _viewGroups.RemoveItem -= new ConfigurationItemList.ConfigurationItemListEventHandler(FireRemoveItem);
                _viewGroupEventListernersAdded = false;
            }
        }

        /// <summary>
        /// Looks all the way down to see if a specific view tree is present
        /// </summary>
        private View GroupContainsSelectedView(Group group, View selectedView)
        {
            // Searches the group's direct views first, then recurses depth-first into subgroups,
            // and returns the tree's own instance matched by Id. selectedView must be non-null
            // whenever group is non-null.
            if (group != null)
            {
                foreach (View subView in group.Views)
                {
                    if (subView.Id == selectedView.Id)
                    {
                        return subView;
                    }
                }
                foreach (Group subGroup in group.Groups)
                {
                    View foundView = GroupContainsSelectedView(subGroup, selectedView);
                    if (foundView != null)
                    {
                        return foundView;
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Returns whichever list instance is current; SetViewGroups swaps it.
        /// </summary>
        public ConfigurationItemList ViewGroups
        {
            get { return _viewGroups; }
        }

        [CanBeNull]
        public View GetView(Guid viewId)
        {
            foreach (View view in GetAllViews())
            {
                if (view != null && view.Id == viewId)
                {
                    return view;
                }
            }
            // views on the video wall are not included in the ViewGroup tree, look for it in the monitor views
            List<View> monitorViews = Application.ControllerManager.ApplicationController.VideoWallManager.GetMonitorViews();
            if (monitorViews != null)
            {
                foreach (View view in monitorViews)
                {
                    if (view != null && view.Id == viewId) { return view; }
                }
            }
            return null;
        }

        [CanBeNull]
        public View GetView(string viewIdOrFullName)
        {
            // GetAllViews yields only views inside groups; monitor views are handled below.
            foreach (View view in GetAllViews())
            {
                if (view.FullDisplayName == viewIdOrFullName || view.FullNameId == viewIdOrFullName ||
                    view.Shortcut == viewIdOrFullName)
                {
                    return view;
                }

                // Compares the id text case-insensitively with the invariant culture, so both
                // uppercase and lowercase Guid strings match.
                if (String.Compare(view.Id.ToString(), viewIdOrFullName, true, CultureInfo.InvariantCulture) == 0)
                {
                    return view;
                }
            }
            // views on the video wall are not included in the ViewGroup tree, look for it in the monitor views
            List<View> monitorViews = Application.ControllerManager.ApplicationController.VideoWallManager.GetMonitorViews();
            if (monitorViews != null)
            {
                foreach (View view in monitorViews)
                {
                    if (view != null && (view.FullDisplayName == viewIdOrFullName || view.FullNameId == viewIdOrFullName || view.Shortcut == viewIdOrFullName))
                    {
                        return view;
                    }

                    if (view != null && String.Compare(view.Id.ToString(), viewIdOrFullName, true, CultureInfo.InvariantCulture) == 0)
                    {
                        return view;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches only top-level view groups. The id text is compared exactly with
        /// Guid.ToString(), which is lowercase with hyphens, so an uppercase id string finds
        /// nothing here. Display name and name id are also compared exactly.
        /// </summary>
        public ViewGroup GetViewGroup(string viewGroupIdOrFullName)
        {
            foreach (ViewGroup viewGroup in ViewGroups)
            {
                if (viewGroup.Id.ToString() == viewGroupIdOrFullName || viewGroup.FullDisplayName == viewGroupIdOrFullName ||
                    viewGroup.FullNameId == viewGroupIdOrFullName)
                {
                    return viewGroup;
                }
            }

            return null;
        }

        public ViewGroup GetViewGroup(Guid viewGroupId)
        {
            foreach (ViewGroup viewGroup in ViewGroups)
            {
                if (viewGroup.Id.Equals(viewGroupId))
                {
                    return viewGroup;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches groups at every depth, in the order GetAllGroups lists them.
        /// </summary>
        public Group GetGroup(Guid groupId)
        {
            foreach (Group group in GetAllGroups())
            {
                if (group.Id.Equals(groupId))
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Same exact-match rules as GetViewGroup(string), applied to groups at every depth.
        /// </summary>
        public Group GetGroup(string groupIdOrFullName)
        {
            foreach (Group group in GetAllGroups())
            {
                if (group.Id.ToString() == groupIdOrFullName || group.FullDisplayName == groupIdOrFullName ||
                    group.FullNameId == groupIdOrFullName)
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Convenience overload that discards the depth.
        /// </summary>
        public ViewGroup GetViewGroupContaining(ConfigurationItemBase configurationItem)
        {
            int level = 0;
            return GetViewGroupContaining(configurationItem, out level);
        }

        /// <summary>
        /// Checks only top-level view groups, by Id.
        /// </summary>
        public bool HasViewGroup(Guid id)
        {
            foreach (ViewGroup viewGroup in _viewGroups)
            {
                if (viewGroup.Id == id)
                {
                    return true;
                }
            }

            return false;
        }



        /// <summary>
        /// Returns the ViewGroup for the configuration item
        /// Level is increased by 1 for each Group level above the ViewGroup containing the item
        /// If item is a ViewGroup Level will be 0
        /// </summary>
        public ViewGroup GetViewGroupContaining(ConfigurationItemBase configurationItem, out int level)
        {
            // Walks Parent links to the root, counting hops. A group directly under a view group
            // gives level 1, and a view inside that group gives 2. If the root is not a ViewGroup,
            // it returns null with level still holding the hop count.
            level = 0;

            if (configurationItem == null)
            {
                return null;
            }
            if (configurationItem is ViewGroup)
            {
                return (ViewGroup)configurationItem;
            }

            ConfigurationItemBase parent = configurationItem; // parent
            while (parent.Parent != null)
            {
                parent = parent.Parent;
                level++;
            }

            if (parent is ViewGroup)
            {
                return (ViewGroup)parent;
            }

            return null;
        }

        /// <summary>
        /// Collects every view at any depth, depth-first: a group's own views come before those of
        /// its subgroups. View groups are entered only through their Groups, and video wall monitor
        /// views are not included.
        /// </summary>
        public IList GetAllViews()
        {
            ArrayList list = new ArrayList();

            foreach (ViewGroup viewGroup in ViewGroups)
            {
                foreach (Group group in viewGroup.Groups)
                {
                    GetAllViewsInGroupRecursively(group, list);
                }
            }

            return list;
        }

        /// <summary>
        /// Like GetAllViews, but skips view groups whose Visible is false and then appends every
        /// non-null monitor view from the video wall.
        /// </summary>
        public IList GetAllViewsInVisibleGroups()
        {
            ArrayList list = new ArrayList();

            foreach (ViewGroup viewGroup in ViewGroups)
            {
                if (viewGroup.Visible)
                {
                    foreach (Group group in viewGroup.Groups)
                    {
                        GetAllViewsInGroupRecursively(group, list);
                    }
                }
            }

            // views on the video wall are not included in the ViewGroup tree, look for it in the monitor views
            List<View> monitorViews = Application.ControllerManager.ApplicationController.VideoWallManager.GetMonitorViews();
            if (monitorViews != null)
            {
                foreach (View view in monitorViews)
                {
                    if (view != null) { list.Add(view); }
                }
            }

            return list;
        }

        /// <summary>
        /// Sorts by translated full display name. Each view is wrapped in a TaggedItem keyed by
        /// Translate's result, sorted with ViewComparer, then unwrapped into a new list.
        /// </summary>
        public IList GetAllViewsSorted()
        {
            ArrayList ar = new ArrayList();
            IList list = GetAllViews();
            foreach (View view in list)
            {
                ar.Add(new TaggedItem(Translate(view.FullDisplayName), view));
            }
            ar.Sort(new VideoOS.RemoteClient.Application.Actions.ViewComparer());
            IList returnList = new ArrayList();
            for (int i = 0; i < ar.Count; i++)
            {
                returnList.Add(((TaggedItem)ar[i]).Tag);
            }
            return returnList;
        }
        /// <summary>
        /// Keeps only views with a non-empty shortcut and sorts them by shortcut text with
        /// ViewComparer.
        /// </summary>
        public List<View> GetAllViewsWithShortcutsSorted()
        {
            ArrayList ar = new ArrayList();
            IList list = GetAllViews(); // all views
            foreach (View view in list)
            {
                if (!string.IsNullOrEmpty(view.Shortcut))
                {
                    ar.Add(new TaggedItem(view.Shortcut, view));
                }
            }
            ar.Sort(new VideoOS.RemoteClient.Application.Actions.ViewComparer());
            List<View> returnList = new List<View>();
            for (int i = 0; i < ar.Count; i++)
            {
                returnList.Add((View)(((TaggedItem)ar[i]).Tag));
            }
            return returnList;
        }

        /// <summary>
        /// See if the name parameter contains the literal string for "private" or "shared" and if so, then translate that into the current culture equivalent.
        /// </summary>
        private string Translate(string name)
        {
            // Only the first occurrence is replaced, and shared is looked for only when private is
            // absent. Matching is done on the lowercased name. For example, Private.Floor1.Lobby
            // becomes the localized private name followed by .Floor1.Lobby, and the rest of the
            // text keeps its case. A name without the trailing dot, such as plain Private, is left
            // unchanged.
            string s = ServerViewGroupPrivateName + ".";
            int iLenS = s.Length;
            int iFirstIndexOfS = name.ToLower(CultureInfo.InvariantCulture).IndexOf(s);

            if (name.ToLower(CultureInfo.InvariantCulture).Contains(s))
            {
                string before = name.Substring(0, iFirstIndexOfS);
                string after = name.Substring(iFirstIndexOfS + iLenS);
                name = before + ResourcesUICommon.ViewGroupPrivate + "." + after;
            }
            else
            {
                string t = ServerViewGroupSharedName + ".";
                int iFirstIndexOfT = name.ToLower(CultureInfo.InvariantCulture).IndexOf(t);
                int iLenT = t.Length;

                if (name.ToLower(CultureInfo.InvariantCulture).Contains(t))
                {
                    string before = name.Substring(0, iFirstIndexOfT);
                    string after = name.Substring(iFirstIndexOfT + iLenT);
                    name = before + ResourcesUICommon.ViewGroupShared + "." + after;
                }
            }
            return name;
        }
        /// <summary>
        /// Lists groups at every depth in pre-order, so each group comes before its subgroups.
        /// </summary>
        public IList GetAllGroups()
        {
            ArrayList list = new ArrayList();

            foreach (ViewGroup viewGroup in ViewGroups)
            {
                foreach (Group group in viewGroup.Groups)
                {
                    GetAllGroupsInGroupRecursively(group, list);
                }
            }

            return list;
        }

        /// <summary>
        /// Sorted by the untranslated FullDisplayName, unlike GetAllViewsSorted, which sorts by
        /// translated names.
        /// </summary>
        public IList GetAllGroupsSorted()
        {
            ArrayList ar = new ArrayList();
            IList list = GetAllGroups();
            foreach (Group group in list)
            {
                ar.Add(new TaggedItem(group.FullDisplayName, group));
            }
            ar.Sort(new VideoOS.RemoteClient.Application.Actions.ViewComparer());
            IList returnList = new ArrayList();
            for (int i = 0; i < ar.Count; i++)
            {
                returnList.Add((ar[i] as TaggedItem).Tag);
            }
            return returnList;
        }

        /// <summary>
        /// Appends to the caller's list, so results from several roots add up. Used both for
        /// lookups and to gather the views below a deleted group that the tracker must ignore.
        /// </summary>
        protected void GetAllViewsInGroupRecursively(Group group, IList destViewList)
        {
            foreach (View view in group.Views)
            {
                destViewList.Add(view);
            }

            foreach (Group subGroup in group.Groups)
            {
                GetAllViewsInGroupRecursively(subGroup, destViewList);
            }
        }

        /// <summary>
        /// Pre-order: the group itself is added before its descendants.
        /// </summary>
        protected void GetAllGroupsInGroupRecursively(Group group, IList destGroupList)
        {
            destGroupList.Add(group);
            foreach (Group subGroup in group.Groups)
            {
                GetAllGroupsInGroupRecursively(subGroup, destGroupList);
            }
        }

        /// <summary>
        /// Forwards a list addition to AddItem. For a group, it first subscribes to that group's
        /// AddItem and RemoveItem, so items added deeper in the tree are forwarded as well.
        /// </summary>
        private void FireAddItem(object sender, ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            if (args.Item is Group group)
            {
                group.AddItem += new ConfigurationItemList.ConfigurationItemListEventHandler(FireAddItem);
                group.RemoveItem += new ConfigurationItemList.ConfigurationItemListEventHandler(FireRemoveItem);
            }
            if (AddItem != null)
            {
                AddItem(sender, args);
            }
        }

        /// <summary>
        /// Undoes FireAddItem's subscription for a removed group before forwarding to RemoveItem.
        /// </summary>
        private void FireRemoveItem(object sender, ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            if (args.Item is Group group)
            {
                group.AddItem -= new ConfigurationItemList.ConfigurationItemListEventHandler(FireAddItem);
                group.RemoveItem -= new ConfigurationItemList.ConfigurationItemListEventHandler(FireRemoveItem);
            }
            if (RemoveItem != null)
            {
                RemoveItem(sender, args);
            }
        }

        /// <summary>
        /// Create a default view based on the first cameras available in the server
        /// </summary>
        public static View CreateDefaultCameraView(ViewGroup viewGroup, bool allowOneByOne)
        {
            // Returns null without touching the view group when the server reports no cameras.
            ReadOnlyCollection<Camera> cameras = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.AllCameras;
            if (cameras.Count == 0)
            {
                return null;
            }

            ViewLayoutBase layout;

            // More than four cameras use 3x3. Exactly one camera uses 1x1 only when allowOneByOne
            // is true. Every other count, including one camera without that flag, uses 2x2.
            if (cameras.Count > 4)
            {
                layout = new ViewLayout3x3();
            }
            else if ((cameras.Count == 1) & allowOneByOne)
            {
                layout = new ViewLayout1x1();
            }
            else
            {
                layout = new ViewLayout2x2();
            }

            List<View> viewList = new List<View>();
            int cameraIndex = 0;
            // Fills views one after another, each taking cameras until its item slots are full.
            // With twelve cameras and views of nine item slots, the first view takes cameras 0 to
            // 8 and the second takes 9 to 11.
            while (cameraIndex < cameras.Count)
            {
                string defaultViewNameString = ResourcesUICommon.DefaultViewName;
                // Numbered names, the default name followed by (1), (2) and so on, are used only
                // when the cameras exceed the layout's Size.
                if (cameras.Count > layout.Size)
                {
                    defaultViewNameString = String.Format(CultureInfo.InvariantCulture, "{0} ({1})", defaultViewNameString, viewList.Count + 1);
                }

                View defaultView = new View(defaultViewNameString, layout);
                viewList.Add(defaultView);
                int i = 0;
                for (int j = cameraIndex; j < cameras.Count; j++)
                {
                    Camera camera = cameras[j];
                    // The generated item is cast to CameraViewItem, and a slot is filled only when
                    // generation returned an item.
                    VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem viewItem = (VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem)ContentTypesManager.CameraContentType.GenerateViewItem();
                    if (viewItem != null)
                    {
                        viewItem.DefaultCameraId = camera.DeviceId;
                        viewItem.CameraId = camera.DeviceId;
                        viewItem.LastKnownDefaultCameraDisplayName = camera.Name;
                        // ReplaceAt swaps the existing item at slot i. cameraIndex advances only
                        // here, so the outer loop resumes with the first camera not yet placed.
                        defaultView.ViewItems.ReplaceAt(i, viewItem);
                        cameraIndex++;
                        i++;
                        if (i >= defaultView.ViewItems.Count)
                        {
                            break;
                        }
                    }
                }
                // Stops after 25 views even if cameras remain unplaced.
                if (viewList.Count >= MaximumDefaultViewsCreated)
                {
                    break;
                }
            }

            // if there was a group with the right name, recreate the views in that group!
            string sgroupName = ResourcesUICommon.DefaultGroupName;

            // Reuses the first existing group whose display name exactly equals the localized
            // default group name. New views are appended to it, and the views already in it are
            // kept.
            Group grp = null;
            foreach (Group group in viewGroup.Groups) // existing groups in the view group
            {
                if (group.DisplayName.Equals(sgroupName))
                {
                    grp = group;
                    break;
                }
            }
            if (grp == null)
            {
                grp = new Group(sgroupName);
                // A new group is appended to the view group's Groups.
                viewGroup.Groups.Add(grp);
            }
            foreach (View view in viewList)
            {
                grp.Views.Add(view);
            }
            ViewGroupEventArgs args = new(viewGroup);
            Application.ControllerManager.ApplicationController.ViewGroupModified(args);
            // Returns the first created view. viewList is non-empty here, because the camera count
            // is above zero and the loop creates a view before anything else.
            return viewList[0];
        }

        #region Cut / Paste

        /// <summary>
        /// Only views and groups can be copied; any other item leaves the clipboard unchanged. Data
        /// is serialized at copy time, so later edits to the source do not change what gets pasted.
        /// </summary>
        public void CopyConfigItemToClipboard(ConfigurationItemBase configItem)
        {
            if (configItem is View view)
            {
                ViewData data = GetViewData(view);
                _clipBoardManager.SetClipBoardObjectData(data, typeof(View));
            }
            else if (configItem is Group group)
            {
                GroupDataExtented data = GetGroupDataRecursive(group);
                _clipBoardManager.SetClipBoardObjectData(data, typeof(Group));
            }
        }

        /// <summary>
        /// Depth-first snapshot: each group's XML via GetSerializedData, then, recursively, its
        /// subgroups and its views.
        /// </summary>
        private GroupDataExtented GetGroupDataRecursive(Group group)
        {
            GroupDataExtented data = new(group.Id, GetSerializedData(group), group.Description, group.LastModified);

            data.Groups = new List<GroupDataExtented>();
            foreach (Group g in group.Groups)
            {
                data.Groups.Add(GetGroupDataRecursive(g));
            }

            data.Views = new List<ViewData>();
            foreach (View v in group.Views)
            {
                data.Views.Add(GetViewData(v));
            }
            return data;
        }

        /// <summary>
        /// Serializes the view and each of its items separately, keeping each item id next to its
        /// XML.
        /// </summary>
        private static ViewData GetViewData(View view)
        {
            List<ViewItemData> viewItemDataList = new List<ViewItemData>();

            foreach (ViewItemBase viewItem in view.ViewItems)
            {
                ViewItemData viewItemData = new(viewItem.Id, GetSerializedData(viewItem));
                viewItemDataList.Add(viewItemData);
            }
            ViewData viewData = new(view.Id, GetSerializedData(view), viewItemDataList);
            return viewData;
        }

        /// <summary>
        /// Resolves the paste target, rebuilds the clipboard content with new ids, makes its name
        /// unique among siblings and adds it. It then raises ViewGroupModified for the containing
        /// view group. Nothing happens for read-only or detached targets, or when the clipboard
        /// holds neither view nor group data.
        /// </summary>
        public void PasteToConfigItemFromClipboard(ConfigurationItemBase configItem)
        {
            ViewGroup viewGroupOfConfigItem = _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(configItem, out int level);
            // level is the hop count of the item as passed in, before the redirection to a parent
            // below.
            if (viewGroupOfConfigItem == null || viewGroupOfConfigItem.ReadOnly) { return; }

            // Pasting onto a view targets the group holding that view.
            if (configItem is View)
            {
                configItem = configItem.Parent;
            }

            ViewGroup viewGroup = configItem as ViewGroup;
            Group group = configItem as Group;
            // Fallback for any other item type: use its parent when that parent is a group.
            if (viewGroup == null && group == null)
            {
                group = configItem.Parent as Group;
            }

            if (viewGroup == null && group == null)
            {
                return;
            }

            object data = _clipBoardManager.GetClipboardObjectData();

            if (data is ViewData viewData)
            {
                // The view is rebuilt with new ids before the group check. A view pasted straight
                // onto a view group has no group to go into, so it is dropped.
                View view = CreateViewWithNewIds(viewData);
                if (group == null) { return; }

                // The name check is case-insensitive after trimming. On a clash, a numeric suffix
                // such as (2) is added.
                if (!IsUniqueViewName(view, view.DisplayName, group.Views))
                {
                    view.DisplayName = CreateUniqueName(view.DisplayName, group.Views, typeof(View));
                }

                group.Views.Add(view);
            } else if (data is GroupDataExtented groupData)
            {
                // Refuses the paste when the item as passed in is already at MaxLevels depth.
                if (level >= MaxLevels)
                {
                    string message = String.Format(CultureInfo.CurrentCulture, Resources.ViewGroupCopyTooManyLevelsErrorMessageBoxText, MaxLevels);
                    WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, message, Resources.ViewGroupCopyErrorMessageBoxTitle, WpfMessageBoxButton.OK,
                        WpfMessageBoxImage.Warning);
                    return;
                }
                Group grp = CreateGroupWithNewIds(groupData);

                // A group pasted onto a view group becomes a top-level group; pasted onto a group,
                // it becomes a subgroup.
                ConfigurationItemList items = group == null ? viewGroup.Groups : group.Groups;

                // We're adding a new group to the structure as a child.
                // Need to figure out:
                // - The maximum number of levels in the group (it needs to know how many levels are from here to the bottom)
                // - Find out what level we are currently at
                // - Check if the sum of those are above 'MaxLevels'. Return without doing anyting if so.
                // - Then add normally as below.


                int currentLevelLoc = 0;
                // currentLevelLoc is the target's hop count: 0 for a view group, 1 for a group
                // directly under it. LevelsIn counts the pasted group as one level plus each level
                // of subgroups, ignoring views, so a group with one subgroup gives 2. With the
                // target at level 7 that sums to 9, which is above 8, so the paste is refused.
                _controllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(group == null ? viewGroup : group, out currentLevelLoc);
                int maxLevelsUnderCurrentGroup = LevelsIn(grp,0);


                if (currentLevelLoc + maxLevelsUnderCurrentGroup > MaxLevels)
                {
                    string message = String.Format(CultureInfo.CurrentCulture, Resources.ViewGroupCopyTooManyLevelsErrorMessageBoxText, MaxLevels);
                    WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, message, Resources.ViewGroupCopyErrorMessageBoxTitle, WpfMessageBoxButton.OK,
                        WpfMessageBoxImage.Warning);
                    return;
                }
                if (!IsUniqueGroupName(grp, grp.DisplayName, items))
                {
                    grp.DisplayName = CreateUniqueName(grp.DisplayName, items, typeof(Group));
                }
                // If this list is wired to ItemAdded, the addition records the whole pasted
                // subtree for creation on the next save.
                items.Add(grp);
            }
            else
            {
                return;
            }
            ViewGroupEventArgs args = new(viewGroupOfConfigItem);
            _controllerManager.ApplicationController.ViewGroupModified(args);
        }

        /// <summary>
        /// Rebuilds a group from clipboard data with a fresh Guid for the group and, through the
        /// recursive calls, for every subgroup, view and view item. This way a paste never shares
        /// ids with its source.
        /// </summary>
        private Group CreateGroupWithNewIds(GroupDataExtented groupData)
        {
            XmlDocument doc = new XmlDocument();
            // The FirstChild of the parsed XML is taken as the group element.
            doc.LoadXml(groupData.Xml);
            XmlNode node = doc.FirstChild;

            Group grp = new(groupData.Description, groupData.LastModified, node);
            grp.Id = Guid.NewGuid();

            foreach (ViewData viewDataSub in groupData.Views)
            {
                grp.Views.Add(CreateViewWithNewIds(viewDataSub));
            }
            foreach (GroupDataExtented groupDataSub in groupData.Groups)
            {
                grp.Groups.Add(CreateGroupWithNewIds(groupDataSub));
            }
            return grp;
        }

        /// <summary>
        /// Parses the view XML and gives the view, and each item created from its item XML, a new
        /// Guid. SCEnvironmentManager.SmartClientConfigurationReloadEnd is called once after all
        /// items are added.
        /// </summary>
        private static View CreateViewWithNewIds(ViewData viewData)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(viewData.Xml);
            XmlNode node = doc.FirstChild;
            View view = new View(node);
            view.Id = Guid.NewGuid();
            foreach (ViewItemData viewItemData in viewData.ViewItems)
            {
                ViewItemBase viewItemBase = CreateViewItem(viewItemData.Xml);
                viewItemBase.Id = Guid.NewGuid();
                view.ViewItems.Add(viewItemBase);
            }
            SCEnvironmentManager.SmartClientConfigurationReloadEnd();
            return view;
        }


        /// <summary>
        /// Returns the depth of a subtree, counting the item itself as one level. null gives
        /// baseLevel and a view gives baseLevel + 1. A group or view group gives the largest depth
        /// among its child groups, and views inside groups are not counted. For a group holding a
        /// subgroup that holds another, LevelsIn(group, 0) returns 3.
        /// </summary>
        private int LevelsIn(ConfigurationItemBase item, int baseLevel=0)
        {
            if (item == null)
            {
                return baseLevel;
            }
            if (item is View)
            {
                return baseLevel + 1;
            }

            // A group counts as one level even when it has no subgroups.
            int maxLevel = baseLevel + 1;
            Group group = item as Group;
            ViewGroup viewGroup = item as ViewGroup;

            if (group != null)
            {
                foreach (object g in group.Groups)
                {
                    int lies = LevelsIn(g as ConfigurationItemBase, baseLevel+1);
                    if (lies > maxLevel)
                    {
                        maxLevel = lies;
                    }
                }
            }

            if (viewGroup != null)
            {
                foreach (object g in viewGroup.Groups)
                {
                    int lies = LevelsIn(g as ConfigurationItemBase, baseLevel+1);
                    if (lies > maxLevel)
                    {
                        maxLevel = lies;
                    }
                }
            }
            return maxLevel;
        }

        /// <summary>
        /// Replaces the id attribute of view, viewitem and group elements with new Guids. The XPath
        /// expressions start with //, which selects matches anywhere in the owning document, not
        /// only below node. Every matched element must carry an id attribute.
        /// </summary>
        public static void CreateNewIds(XmlNode node)
        {
            XmlNodeList listViews = node.SelectNodes("//view");
            foreach (XmlNode nodeView in listViews)
            {
                XmlAttribute attId = nodeView.Attributes["id"];
                attId.Value = Guid.NewGuid().ToString();
            }
            XmlNodeList viewItems = node.SelectNodes("//viewitem");
            foreach (XmlNode nodeViewItem in viewItems)
            {
                XmlAttribute attIdViewItem = nodeViewItem.Attributes["id"];
                attIdViewItem.Value = Guid.NewGuid().ToString();
            }
            XmlNodeList groupItems = node.SelectNodes("//group");
            foreach (XmlNode nodeGroupItem in groupItems)
            {
                XmlAttribute attIdGroup = nodeGroupItem.Attributes["id"];
                attIdGroup.Value = Guid.NewGuid().ToString();
            }
        }
        #endregion

        #region Static helper methods (Name verification and copy/paste)
        /// <summary>
        /// Checks a proposed name against siblings of the same kind under the item's parent. Groups
        /// may sit under a view group or a group; views only under a group. Returns false when the
        /// parent or sibling list cannot be found, and for objects of any other type.
        /// </summary>
        public static bool IsUniqueName(string name, Object obj)
        {
            ConfigurationItemBase parentItem = null;
            ConfigurationItemList items = null;

            if (obj is Group)
            {
                parentItem = (obj as Group).Parent;
                if (parentItem != null)
                {
                    if (parentItem is ViewGroup)
                    {
                        items = (parentItem as ViewGroup).Groups;
                    }
                    else if (parentItem is Group)
                    {
                        items = (parentItem as Group).Groups;
                    }
                }
                if (items != null && IsUniqueGroupName(obj as ConfigurationItemBase, name, items) == true)
                    return true;
            }
            else if (obj is View)
            {
                parentItem = (obj as View).Parent;
                if (parentItem != null && parentItem is Group)
                {
                    items = (parentItem as Group).Views;
                }

                if (items != null && IsUniqueViewName(obj as ConfigurationItemBase, name, items) == true)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Uses a case-insensitive, trimmed comparison against each sibling group except the item
        /// itself, matched by reference. Renaming an item to its own name, or to a different casing
        /// of it, therefore counts as unique. Entries that are not groups are ignored.
        /// </summary>
        private static bool IsUniqueGroupName(ConfigurationItemBase selectedItem, string name, ConfigurationItemList items)
        {
            foreach (ConfigurationItemBase item in items)
            {

                Group group = item as Group;
                if (group != null)
                {

                    if (!Object.ReferenceEquals(group, selectedItem) &&
                        group.DisplayName.Trim().ToLower(CultureInfo.InvariantCulture)
                                    .Equals(name.Trim().ToLower(CultureInfo.InvariantCulture)) == true)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as IsUniqueGroupName, applied to views.
        /// </summary>
        private static bool IsUniqueViewName(ConfigurationItemBase selectedItem, string name, ConfigurationItemList items)
        {
            foreach (ConfigurationItemBase item in items)
            {
                View view = item as View;
                if (view != null)
                {
                    if (!Object.ReferenceEquals(view, selectedItem) &&
                        view.DisplayName.Trim().ToLower(CultureInfo.InvariantCulture).Equals(name.Trim().ToLower(CultureInfo.InvariantCulture)) == true)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public Type GetClipBoardDataType()
        {
            return _clipBoardManager.GetClipBoardDataType();
        }

        /// <summary>
        /// Tries name first, then originalName (2), (3) and so on, until no item whose exact
        /// runtime type is dataType has the same trimmed, lowercased name. For example, with Lobby
        /// and Lobby (2) already present, the result is Lobby (3). Returns name unchanged when
        /// items holds no item of that type.
        /// </summary>
        public static string CreateUniqueName(string name, ConfigurationItemList items, Type dataType)
        {
            string originalName = name;
            bool isUnique = false;
            int index = 2;
            // hasDataType keeps the loop running only while some item of the requested type exists
            // in the list.
            bool hasDataType = true;
            while (hasDataType)
            {
                isUnique = true;
                hasDataType = false;

                foreach (ConfigurationItemBase item in items)
                {
                    if (item.GetType() == dataType)
                    {
                        hasDataType = true;
                        if (item.DisplayName.Trim().ToLower(CultureInfo.InvariantCulture).Equals(name.Trim().ToLower(CultureInfo.InvariantCulture)) == true)
                        {
                            isUnique = false;
                            break;
                        }
                    }
                }
                if (isUnique)
                {
                    return name;
                }
                // In right-to-left UI cultures, the parenthesised number is wrapped in
                // left-to-right marks (U+200E).
                string format = Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft ? "\u200E" : "";
                name = string.Format(CultureInfo.InvariantCulture, "{0} " + format + "({1})" + format, originalName, index);
                // Over 50 characters, the candidate is cut and given an _ (n) tail so the result
                // is exactly 50 long. With n = 2 the tail _ (2) has five characters, which leaves
                // the first 45 characters of the candidate.
                if (name.Length > MaxCharsInName)
                {
                    string endString = string.Format(CultureInfo.InvariantCulture, "_ ({0})", index);
                    name = name.Substring(0, MaxCharsInName - endString.Length) + endString;
                }
                index++;
            }
            return name;
        }
        #endregion

        /// <summary>
        /// True when this view object is anywhere in the view group tree; monitor views are not
        /// searched. ArrayList.Contains compares with Equals.
        /// </summary>
        internal bool IsSharedView(View view)
        {
            return GetAllViews().Contains(view);
        }

        #region Multiple ViewGroups

        /// <summary>
        /// Detaches ItemAdded and ItemRemoved from the current tree and resets the tracker before
        /// building the new tree. Pending adds and removes from the old tree are discarded, and the
        /// old objects stop recording changes.
        /// </summary>
        internal void SetViewGroups(IList<ViewGroupDataInfo> viewGroups)
        {
            foreach (ViewGroup viewGroup in _viewGroups)
            {
                viewGroup.Groups.AddItem -= ItemAdded;
                viewGroup.Groups.RemoveItem -= ItemRemoved;

                foreach (Group group in viewGroup.Groups)
                {
                    RemoveEvents(group);
                }
            }
            _updatedItemCollection.Reset();
            _viewGroups = ReadData(viewGroups);
        }

        /// <summary>
        /// Builds one ViewGroup per info record. A view group that fails to build is logged,
        /// reported with high priority and skipped, while the others are still returned. null input
        /// gives an empty list.
        /// </summary>
        internal ConfigurationItemList ReadData(IList<ViewGroupDataInfo> viewGroupInfos)
        {
            ConfigurationItemList configurationItemList = new ConfigurationItemList(null);

            try
            {
                if (viewGroupInfos != null)
                {
                    foreach (ViewGroupDataInfo viewGroupInfo in viewGroupInfos)
                    {
                        try
                        {
                            ViewGroup viewGroup = new(viewGroupInfo.Data.Id,
                                                  viewGroupInfo.Data.DisplayName,
                                                  ViewGroup.ViewGroupTypes.Normal,
                                                  viewGroupInfo.Data.Description,
                                                  viewGroupInfo.Data.ReadOnly,
                                                  viewGroupInfo.Data.LastModified, 0);
                            // Children are added before the view group's own events are hooked, so
                            // the loaded content is not recorded as new.
                            List<Group> groups = ReadSubGroups(viewGroupInfo.Groups);
                            foreach (Group group in groups)
                            {
                                viewGroup.Groups.Add(group);
                            }
                            viewGroup.AddItem += ItemAdded;
                            viewGroup.RemoveItem += ItemRemoved;
                            configurationItemList.Add(viewGroup);
                        }
                        catch (Exception e)
                        {
                            Application.Logger.LogError("ViewGroupManager: Error loading viewGroup. Exception: {Exception}", e);
                            string errorMessage = string.Format(CultureInfo.CurrentCulture, ResourcesManagers.LoadViewGroupError, viewGroupInfo.Data.DisplayName);
                            _controllerManager.ClientMessageController.AddMessage(errorMessage, ClientMessagePriority.High, Guid.NewGuid(), MessageType.Error);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return configurationItemList;
        }

        /// <summary>
        /// Builds groups recursively from loaded data, stripping the smartClientId attribute from
        /// group and view XML before construction. Child groups and views are added before the
        /// tracking handlers are attached to the group's lists, so only later edits reach
        /// _updatedItemCollection.
        /// </summary>
        private List<Group> ReadSubGroups(IList<GroupDataInfo> groupInfos)
        {
            List<Group> groups = new List<Group>();
            if (groupInfos != null)
            {
                foreach (GroupDataInfo groupDataInfo in groupInfos)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(groupDataInfo.Data.Xml);
                    XmlElement xmlElement = doc.FirstChild as XmlElement;
                    xmlElement.Attributes.RemoveNamedItem(SMARTCLIENT_ID_XML_STRING);
                    Group group = new(groupDataInfo.Data.Description, groupDataInfo.Data.LastModified, xmlElement);

                    List<Group> groupList = ReadSubGroups(groupDataInfo.Groups);
                    foreach (Group subGroup in groupList)
                    {
                        group.Groups.Add(subGroup);
                    }

                    foreach (ViewData viewData in groupDataInfo.Views)
                    {
                        XmlDocument viewDataDoc = new XmlDocument();
                        viewDataDoc.LoadXml(viewData.Xml);
                        XmlElement element = viewDataDoc.FirstChild as XmlElement;
                        element.Attributes.RemoveNamedItem(SMARTCLIENT_ID_XML_STRING);
                        View view = new View(element);
                        foreach (ViewItemData viewItemData in viewData.ViewItems)
                        {
                            ViewItemBase viewItemBase = CreateViewItem(viewItemData.Xml);
                            view.ViewItems.Add(viewItemBase);
                        }
                        group.Views.Add(view);
                    }

                    group.Groups.AddItem += ItemAdded;
                    group.Groups.RemoveItem += ItemRemoved;

                    group.Views.AddItem += ItemAdded;
                    group.Views.RemoveItem += ItemRemoved;

                    groups.Add(group);
                }
            }
            return groups;
        }

        /// <summary>
        /// Fetches the top-level view groups, then the whole subtree of each. With
        /// useMultipleThreads the per-view-group loads start together and list order follows
        /// completion; otherwise they run one at a time in server order. View groups whose load
        /// fails are left out. An exception from the top-level fetch is swallowed, and whatever was
        /// collected is returned. The FetchConfigurationViewTime counter is started before the
        /// fetch and finished in finally.
        /// </summary>
        internal static async Task<IList<ViewGroupDataInfo>> LoadDataAsync(IViewServerCommunication viewServerCommunication, bool useMultipleThreads, CancellationToken cancellationToken)
        {
            var list = new List<ViewGroupDataInfo>();

            var lockObject = new object();

            try
            {
                NotRecommendedIoCUtils.ResolveDependency<IPerformanceProbesManager>().Counters["FetchConfigurationViewTime"].Start();

                var viewGroups = await viewServerCommunication.GetViewGroupsAsync(cancellationToken);

                if (viewGroups is not null)
                {
                    // Every load is awaited before the list is returned. With useMultipleThreads
                    // the loads run concurrently; otherwise they run one at a time.
                    var loadTasks = new List<Task>();
                    foreach (var viewGroup in viewGroups)
                    {
                                     Func<Task> load = async () =>
                                     {
                                         var viewGroupDataInfo =
                                             await LoadViewGroupDataInfoAsync(viewServerCommunication,
                                                                            viewGroup,
                                                                            useMultipleThreads,
                                                                            cancellationToken);
                                         if (viewGroupDataInfo is not null)
                                         {
                                             // list is shared by concurrent loads, so additions
                                             // are serialized with lockObject.
                                             lock (lockObject)
                                             {
                                                 list.Add(viewGroupDataInfo);
                                             }
                                         }
                                     };
                        // Without multiple threads, each load is awaited here before the next
                        // starts and loadTasks stays empty, so WhenAll completes at once.
                        if (useMultipleThreads) { loadTasks.Add(load()); } else { await load(); }
                    }
                    await Task.WhenAll(loadTasks);
                }

                return list;
            }
            catch (Exception)
            {
            }
            finally
            {
                NotRecommendedIoCUtils.ResolveDependency<IPerformanceProbesManager>().Counters["FetchConfigurationViewTime"].Finish();
            }

            return list;
        }

        /// <summary>
        /// Wraps a view group with its loaded subgroups. On any failure it logs, posts a
        /// high-priority message naming the view group when a ClientMessageController exists, and
        /// returns null so the caller leaves it out.
        /// </summary>
        private static async Task<ViewGroupDataInfo> LoadViewGroupDataInfoAsync(IViewServerCommunication viewServerCommunication,
                                                                                ViewGroupData viewGroupData,
                                                                                bool useMultipleThreads,
                                                                                CancellationToken cancellationToken)
        {
            try
            {
                ViewGroupDataInfo viewGroupDataInfo = new()
                {
                    Data = viewGroupData,
                    Groups = await GetSubGroupInfosAsync(viewGroupData.Id, viewServerCommunication, useMultipleThreads, cancellationToken)
                };

                return viewGroupDataInfo;
            }
            catch (Exception e)
            {
                Application.Logger.LogError("ViewGroupManager: Error loading viewGroup. Exception: {Exception}", e);
                string errorMessage = string.Format(CultureInfo.CurrentCulture, ResourcesManagers.LoadViewGroupError, viewGroupData.DisplayName);
                if (Application.ControllerManager.ClientMessageController != null)
                {
                    Application.ControllerManager.ClientMessageController.AddMessage(errorMessage, ClientMessagePriority.High, Guid.NewGuid(), MessageType.Error);
                }
            }

            return null;
        }



        /// <summary>
        /// For each child of parentGroupId, loads its subgroups recursively and then its views;
        /// within one group these two awaits run in that order. Sibling groups run concurrently
        /// only with useMultipleThreads. Exceptions are not caught here and reach
        /// LoadViewGroupDataInfoAsync.
        /// </summary>
        private static async Task<IList<GroupDataInfo>> GetSubGroupInfosAsync(Guid parentGroupId,
                                                                              IViewServerCommunication viewServerCommunication,
                                                                              bool useMultipleThreads,
                                                                              CancellationToken cancellationToken)
        {
            var groups = new List<GroupDataInfo>();

            var lockObject = new object();

            var groupDatas = await viewServerCommunication.GetSubGroupsAsync(parentGroupId, cancellationToken);

            // Same pattern as in LoadDataAsync: every load is awaited before the list is
            // returned. With useMultipleThreads false the loads run one at a time; otherwise
            // they run concurrently.
            var loadTasks = new List<Task>();
            foreach (var groupData in groupDatas)
            {
                             Func<Task> load = async () =>
                             {
                                 GroupDataInfo gdi = new GroupDataInfo()
                                 {
                                     Data = groupData,
                                     Groups = await GetSubGroupInfosAsync(groupData.Id,
                                                                 viewServerCommunication,
                                                                 useMultipleThreads,
                                                                 cancellationToken),
                                     Views = await viewServerCommunication.GetViews(groupData.Id, cancellationToken)
                                 };


                                 lock (lockObject)
                                 {
                                     groups.Add(gdi);
                                 }
                             };
                if (useMultipleThreads) { loadTasks.Add(load()); } else { await load(); }
            }
            await Task.WhenAll(loadTasks);

            return groups;
        }

        #endregion

        #region Save ViewGroup

        /// <summary>
        /// Queues a save for the view group; smart wall and read-only view groups are skipped. The
        /// server calls, including the serialized XML, are built now on the calling thread and the
        /// dirty flags are reset now. Only the network calls run later, on the save thread.
        /// </summary>
        internal void SaveViewGroup(ViewGroup viewGroup)
        {
            if (viewGroup.ViewGroupType == ViewGroup.ViewGroupTypes.SmartWall)
            {
                return;
            }

            if (viewGroup.ReadOnly)
            {
                return;
            }

            var serverCallsToMake = Save(viewGroup);
            var saveRequest = new SaveRequest { ActionsToPerform = serverCallsToMake, ViewGroup = viewGroup };
            // Enqueues before signalling, so the thread finds the request when it wakes.
            _requests.Enqueue(saveRequest);
            _resetEvent.Set();
        }

        /// <summary>
        /// Order of the calls: first the creates and deletes recorded directly under the view
        /// group, then view updates for the whole tree, then group updates together with the
        /// creates and deletes recorded under each group.
        /// </summary>
        private List<Func<CancellationToken, Task>> Save(ViewGroup viewGroup)
        {
            List<Func<CancellationToken, Task>> serverCallsToMake =
                new List<Func<CancellationToken, Task>>();

            UpdateAddedAndRemovedItems(viewGroup.Id, serverCallsToMake);
            bool viewUpdated = SaveViews(viewGroup.Groups, serverCallsToMake);
            // forceGroupSave is true only when some view was updated and the backward-compatible
            // setting is on. Every group then gets an UpdateGroupAsync call regardless of its
            // dirty flag.
            SaveGroups(viewGroup.Groups, (viewUpdated && _backwardCompatibleViewUpdate), serverCallsToMake);

            return serverCallsToMake;
        }

        /// <summary>
        /// Turns the tracker's entries for one parent id into server calls. An added view is sent
        /// with all its items. An added group is created first and then its own recorded children
        /// are processed, so a group's create comes before its children's. Dirty flags of the sent
        /// items are reset. Deleted groups are deleted by id alone; deleted views also need the
        /// parent id.
        /// </summary>
        private void UpdateAddedAndRemovedItems(Guid id, List<Func<CancellationToken, Task>> serverCallsToMake)
        {
            var items = _updatedItemCollection.GetUpdatedItems(id);
            if (items.HasAddedItems)
            {
                foreach (var item in items.AddedItems)
                {
                    if (item is View view)
                    {
                        List<ViewItemData> viewItemDataList = new();

                        foreach (ViewItemBase viewItem in view.ViewItems)
                        {
                            ViewItemData viewItemData =
                                new(viewItem.Id,
                                                 GetSerializedData(viewItem, new OfflineSerializationData() { IncludeSmartClientId = true }));
                            viewItemDataList.Add(viewItemData);

                            // Item dirty flags are reset as the items are serialized.
                            viewItem.ResetDirty();
                        }
                        view.ResetDirty();

                        var viewData = new ViewData(view.Id,
                                                    GetSerializedData(view),
                                                    viewItemDataList);

                        // The closures capture already-serialized data, so nothing is read from
                        // the live objects when a call runs.
                        serverCallsToMake.Add((cancellationToken) => _viewServerCommunication.CreateViewAsync(id, viewData, cancellationToken));
                    }
                    else if (item is Group group)
                    {
                        var groupData = new GroupData(group.Id,
                                                      GetSerializedData(group),
                                                      group.Description,
                                                      group.LastModified);

                        serverCallsToMake.Add((cancellationToken) => _viewServerCommunication.CreateGroupAsync(id, groupData, cancellationToken));

                        item.ResetDirty();

                        // Children recorded under the new group are queued right after its create
                        // call.
                        UpdateAddedAndRemovedItems(groupData.Id, serverCallsToMake);
                    }
                }
            }
            if (items.HasRemovedItems)
            {
                foreach (var item in items.RemovedItems)
                {
                    if (item is Group group)
                    {
                        // Within one parent, delete calls are queued after all create calls.
                        serverCallsToMake.Add((cancellationToken) => _viewServerCommunication.DeleteGroupAsync(group.Id, cancellationToken));
                    }
                    else if (item is View view)
                    {
                        serverCallsToMake.Add((cancellationToken) => _viewServerCommunication.DeleteViewAsync(id, view.Id, cancellationToken));
                    }

                    item.ResetDirty();
                }
            }
        }

        /// <summary>
        /// For each group, the adds and removes recorded under it and all of its descendants' calls
        /// are queued before the group's own update. A group is updated when it is dirty or when
        /// forced, and its XML includes the smartClientId attribute.
        /// </summary>
        private void SaveGroups(ConfigurationItemList groups, bool forceGroupSave, List<Func<CancellationToken, Task>> serverCallsToMake)
        {
            foreach (Group group in groups)
            {
                UpdateAddedAndRemovedItems(group.Id, serverCallsToMake);

                SaveGroups(group.Groups, forceGroupSave, serverCallsToMake);

                if ((group.IsDirty) || forceGroupSave)
                {
                    string groupXml = GetSerializedData(group, new OfflineSerializationData() { IncludeSmartClientId = true });

                    var groupData = new GroupData(group.Id,
                        groupXml,
                        group.Description,
                        group.LastModified);

                    serverCallsToMake.Add((cancellationToken) => _viewServerCommunication.UpdateGroupAsync(groupData, cancellationToken));

                    group.ResetDirty();
                }
            }
        }

        /// <summary>
        /// Queues UpdateViewAsync for each existing view that is dirty or has a dirty,
        /// non-temporary item, and returns whether any update was queued at this level or deeper.
        /// Views the tracker marks as new are skipped, because their create call already carries
        /// them. Dirty temporary items are reset without causing an update.
        /// </summary>
        private bool SaveViews(ConfigurationItemList groups, List<Func<CancellationToken, Task>> serverCallsToMake)
        {
            bool viewUpdated = false;
            foreach (Group group in groups)
            {
                if (SaveViews(group.Groups, serverCallsToMake))
                {
                    viewUpdated = true;
                }

                foreach (View view in group.Views)
                {
                    if (!_updatedItemCollection.IsNewUnsavedItem(view))
                    {
                        bool viewUpdate = false;
                        if (view.IsDirty)
                        {
                            viewUpdate = true;
                            view.ResetDirty();
                        }

                        List<ViewItemData> viewItemDataList = new();

                        for (int i = 0; i < view.ViewItems.Count; i++)
                        {
                            ViewItemBase viewItem = view.ViewItems[i] as ViewItemBase;
                            if (viewItem.IsDirty)
                            {
                                if (!viewItem.IsTemporary)
                                {
                                    viewUpdate = true;
                                }

                                viewItem.ResetDirty();
                            }

                            // Every item is sent, changed or not. When the list holds an original
                            // item for slot i, that original is serialized instead of the current
                            // item.
                            ViewItemData viewItemData =
                                new(viewItem.Id,
                                                 GetSerializedData(view.ViewItems.GetOriginalViewItem(i) ?? viewItem,
                                                 new OfflineSerializationData() { IncludeSmartClientId = true }));
                            viewItemDataList.Add(viewItemData);
                        }

                        if (viewUpdate)
                        {
                            string viewXml = GetSerializedData(view, new OfflineSerializationData() { IncludeSmartClientId = true });

                            var viewData = new ViewData(view.Id, viewXml, viewItemDataList);

                            serverCallsToMake.Add((cancellationToken) => _viewServerCommunication.UpdateViewAsync(viewData, cancellationToken));

                            viewUpdated = true;
                        }
                    }
                }
            }
            return viewUpdated;
        }

        /// <summary>
        /// Runs until Close. Each request first clears the previous save error, then runs its calls
        /// strictly in order, blocking on each one. A failed call is reported, and the next call of
        /// the same request still runs. When the queue is empty the thread waits up to one second
        /// or until signalled.
        /// </summary>
        private void SaveViewGroupThread()
        {
            while (_running)
            {
                if (_requests.Count > 0)
                {
                    // Only this thread dequeues, so the request seen by the Count check is still
                    // there to take.
                    var saveRequest = (_requests.Dequeue()) as SaveRequest;
                    RemoveError();

                    foreach (var actionToPerform in saveRequest.ActionsToPerform)
                    {
                        try
                        {
                            // A running call gets CancellationToken.None, so Close does not cancel
                            // it; the loop exits only after the current request has finished.
                            actionToPerform(CancellationToken.None).GetAwaiter().GetResult();
                        }
                        catch (CommandApiViewGroupLoadSaveException e)
                        {
                            var errorMessage = string.Format(CultureInfo.CurrentCulture,
                                ResourcesManagers.SaveViewGroupErrorUnspecified,
                                saveRequest.ViewGroup.DisplayName);
                            // Maps the server's result to a localized message. A modification
                            // conflict names the last modifying user when one is known, and
                            // read-only has its own text. An unspecified error shows a generic
                            // server-failure text when the master server is unreachable. Any other
                            // result keeps the unspecified message.
                            switch (e.SaveResult)
                            {
                                case ViewGroupLoadSaveResult.ModifiedError:
                                    if (string.IsNullOrWhiteSpace(e.LastModifyingUser))
                                    {
                                        errorMessage = string.Format(CultureInfo.CurrentCulture,
                                            ResourcesManagers.SaveViewGroupErrorUnspecified,
                                            saveRequest.ViewGroup.DisplayName);
                                    }
                                    else
                                    {
                                        errorMessage = string.Format(CultureInfo.CurrentCulture,
                                            ResourcesManagers.SaveViewGroupErrorModifiedByUser,
                                            saveRequest.ViewGroup.DisplayName,
                                            e.LastModifyingUser);
                                    }

                                    break;
                                case ViewGroupLoadSaveResult.ReadOnlyError:
                                    errorMessage = string.Format(CultureInfo.CurrentCulture,
                                        ResourcesManagers.SaveViewGroupErrorReadOnly,
                                        saveRequest.ViewGroup.DisplayName);
                                    break;
                                case ViewGroupLoadSaveResult.UnspecifiedError:
                                    // Checks the master server's connection by its id; missing
                                    // master server info counts as not connected.
                                    var connectedToServer =
                                        _controllerManager.ServerCommandController.MasterServerInfo != null && _controllerManager.ServerCommandController.HasConnectionToServer(_controllerManager.ServerCommandController.MasterServerInfo.Id);

                                    if (connectedToServer)
                                    {
                                        errorMessage = string.Format(CultureInfo.CurrentCulture,
                                            ResourcesManagers.SaveViewGroupErrorUnspecified,
                                            saveRequest.ViewGroup.DisplayName);
                                    }
                                    else
                                    {
                                        errorMessage = ResourcesControllers.ServerRequestFailedTextDefault;
                                    }
                                    break;
                            }
                            ShowError(errorMessage);
                        }
                        catch (Exception ex)
                        {
                            // Any other exception is logged with its message and shown with the
                            // unspecified save text.
                            var message = string.Format(
                                CultureInfo.CurrentCulture,
                                ResourcesManagers.SaveViewGroupErrorUnspecified,
                                saveRequest.ViewGroup.DisplayName);

                            _logger.LogError("{LocalizedErrorMessage} Message: {ExceptionMessage}",
                                message, ex.Message);

                            ShowError(message);
                        }
                    }
                }
                else
                {
                    // The timeout bounds how long an unsignalled loop waits before re-checking the
                    // queue and _running.
                    _resetEvent.WaitOne(1000);
                }
            }
        }

        /// <summary>
        /// Clears the save error previously posted under _errorMessageId; does nothing when there
        /// is no message controller.
        /// </summary>
        private void RemoveError()
        {
            if (_controllerManager.ClientMessageController != null)
            {
                _controllerManager.ClientMessageController.RemoveMessage(_errorMessageId);
            }
        }

        private void ShowError(string message)
        {
            if (_controllerManager.ClientMessageController != null)
            {
                _controllerManager.ClientMessageController.AddMessage(message, ClientMessagePriority.Normal, _errorMessageId, MessageType.Error);
            }
        }

        /// <summary>
        /// Serializes an item to an XML string through an en-US StringWriter. When no serialization
        /// data is passed and the application is offline, it creates offline data pointing at the
        /// offline data directory. A caller that passes its own data, such as IncludeSmartClientId,
        /// skips that step.
        /// </summary>
        internal static string GetSerializedData(ConfigurationItemBase item, OfflineSerializationData serData = null)
        {
            using (StringWriter sw = new StringWriter(new CultureInfo("en-US")))
            {
                using (XmlTextWriter textWriter = new XmlTextWriter(sw))
                {
                    if (serData == null && Application.ControllerManager.ApplicationController.IsOffline)
                    {
                        serData = new OfflineSerializationData();
                        serData.ExportDataDirectory = Application.ControllerManager.ApplicationController.OfflineManager.DataDirectory;
                    }
                    item.Serialize(textWriter, serData);
                    textWriter.Flush();
                    textWriter.Close();
                }
                return sw.ToString();
            }
        }

        /// <summary>
        /// Recursively detaches the tracking handlers from a group's child lists and from every
        /// subgroup's lists, so discarded objects stop feeding _updatedItemCollection.
        /// </summary>
        private void RemoveEvents(Group group)
        {
            group.Groups.AddItem -= ItemAdded;
            group.Groups.RemoveItem -= ItemRemoved;

            group.Views.AddItem -= ItemAdded;
            group.Views.RemoveItem -= ItemRemoved;

            foreach (Group subGroup in group.Groups)
            {
                RemoveEvents(subGroup);
            }
        }

        /// <summary>
        /// Records the added item under its parent id. For a group it also wires the group's lists
        /// and records every descendant, so a pasted subtree is created in full on the next save.
        /// </summary>
        private void ItemAdded(object sender, ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            _updatedItemCollection.ItemAdded(args.ParentId, args.Item);

            if (args.Item is Group group)
            {
                group.Groups.AddItem += ItemAdded;
                group.Groups.RemoveItem += ItemRemoved;

                group.Views.AddItem += ItemAdded;
                group.Views.RemoveItem += ItemRemoved;

                RecursiveItemsAdded(group);
            }
        }

        /// <summary>
        /// Each descendant is recorded under its direct parent's id, which matches the recursion in
        /// UpdateAddedAndRemovedItems.
        /// </summary>
        private void RecursiveItemsAdded(Group group)
        {
            foreach (Group subGroup in group.Groups)
            {
                _updatedItemCollection.ItemAdded(group.Id, subGroup);

                RecursiveItemsAdded(subGroup);
            }
            foreach (View view in group.Views)
            {
                _updatedItemCollection.ItemAdded(group.Id, view);
            }
        }

        /// <summary>
        /// Records every subgroup and view below a removed group as removed, all under
        /// deletedItemId, which ItemRemoved passes as the removed group's parent id. Deeper items
        /// are recorded before the subgroup that holds them.
        /// </summary>
        private void RecursiveItemsDeleted(Guid deletedItemId,Group group)
        {
            foreach (Group subGroup in group.Groups)
            {
               
                RecursiveItemsDeleted(deletedItemId, subGroup);
                _updatedItemCollection.ItemRemoved(deletedItemId, subGroup);
            }
            foreach (View view in group.Views)
            {
                _updatedItemCollection.ItemRemoved(deletedItemId, view);
            }
        }

        /// <summary>
        /// Unwires a removed group's lists and records its descendants, then records the item
        /// itself under its parent id.
        /// </summary>
        private void ItemRemoved(object sender, ConfigurationItemList.ConfigurationItemListEventArgs args)
        {
            if (args.Item is Group group)
            {
                group.Groups.AddItem -= ItemAdded;
                group.Groups.RemoveItem -= ItemRemoved;
              
                group.Views.AddItem -= ItemAdded;
                group.Views.RemoveItem -= ItemRemoved;

                RecursiveItemsDeleted(args.ParentId, group);
            }

            _updatedItemCollection.ItemRemoved(args.ParentId, args.Item);
        }

        /// <summary>
        /// Item XML for which ViewItemBase.GenerateViewItem returns null becomes an EmptyViewItem,
        /// so a view keeps its slot count.
        /// </summary>
        private static ViewItemBase CreateViewItem(string viewItemXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(viewItemXml);
            ViewItemBase viewItem = ViewItemBase.GenerateViewItem(doc.FirstChild);

            if (viewItem == null)
            {
                viewItem = new EmptyViewItem();
            }
            return viewItem;
        }

        /// <summary>
        /// Raises ViewGroupModified with a ViewGroupChangedInfo holding the change type and the
        /// affected view or item; a null view group sends nothing.
        /// </summary>
        private void NotifyViewGroupModified(ViewGroup parentViewGroup, ViewChangeType changeType, Guid changedViewId = default, Guid changedViewItemId = default)
        {
            if (parentViewGroup != null)
            {
                ViewGroupEventArgs args = new(parentViewGroup);
                args.CustomData = new ViewGroupChangedInfo(true, changeType, changedViewId, changedViewItemId);
                _applicationController.ViewGroupModified(args);
            }
        }

        /// <summary>
        /// Applies server notifications for view groups (empty ParentId) and for groups. Added and
        /// updated items are fetched by blocking on the server call on this thread. The tree change
        /// is then made through InvokeOrCall on the WPF application dispatcher. Both the loop and
        /// each callback stop once _running is false.
        /// </summary>
        private void ServiceChannelController_ViewGroupChanged(object sender, List<ViewGroupChangedData> e)
        {
            foreach (ViewGroupChangedData data in e)
            {
                if (!_running) { break; }
                try
                {
                    // Top ViewGroup
                    if (data.ParentId == Guid.Empty)
                    {
                        switch (data.Action)
                        {
                            case Action.Added:

                                // Result blocks until the fetch finishes. A failure surfaces as an
                                // AggregateException, whose inner exception the catch below
                                // rethrows, which ends processing of the remaining entries.
                                var addedViewGroupData = Task.Run(async () =>
                                {
                                    ViewGroupData viewGroupData = await _viewServerCommunication.GetViewGroupAsync(data.Id, CancellationToken.None);
                                    return viewGroupData;

                                }).Result;

                                // _running is checked again inside the callback, because Close may
                                // run between the fetch and the dispatched work.
                                System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                                {
                                    if (!_running) { return; }
                                    var viewGroup = new ViewGroup(addedViewGroupData.Id,
                                                                      addedViewGroupData.DisplayName,
                                                                      ViewGroup.ViewGroupTypes.Normal,
                                                                      addedViewGroupData.Description,
                                                                      addedViewGroupData.ReadOnly,
                                                                      addedViewGroupData.LastModified, 0);
                                    // Only the new view group's Groups list is wired, so groups
                                    // added to it later are tracked.
                                    viewGroup.Groups.AddItem += ItemAdded;
                                    viewGroup.Groups.RemoveItem += ItemRemoved;
                                    _viewGroups.Add(viewGroup);
                                });
                                break;

                            case Action.Deleted:
                                System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                                {
                                    if (!_running) { return; }
                                    // Unwires the view group and all its groups before removing
                                    // it, so the discarded objects stop recording changes.
                                    ViewGroup viewGroup = GetViewGroup(data.Id);

                                    if (viewGroup != null)
                                    {
                                        viewGroup.Groups.AddItem -= ItemAdded;
                                        viewGroup.Groups.RemoveItem -= ItemRemoved;

                                        foreach (Group group in viewGroup.Groups)
                                        {
                                            RemoveEvents(group);
                                        }
                                        _viewGroups.Remove(viewGroup);
                                    }
                                });

                                break;

                            case Action.Updated:
                                var updatedViewGroupData = Task.Run(async () =>
                                {
                                    ViewGroupData viewGroupData = await _viewServerCommunication.GetViewGroupAsync(data.Id, CancellationToken.None);
                                    return viewGroupData;

                                }).Result;

                                System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                                {
                                    if (!_running) { return; }
                                    ViewGroup viewGroup = GetViewGroup(data.Id);

                                    if (viewGroup != null)
                                    {
                                        // Keeps the local DataVersion and takes the other fields
                                        // from the server.
                                        viewGroup.Update(updatedViewGroupData.Id,
                                                         updatedViewGroupData.DisplayName,
                                                         ViewGroup.ViewGroupTypes.Normal,
                                                         updatedViewGroupData.Description,
                                                         updatedViewGroupData.ReadOnly,
                                                         updatedViewGroupData.LastModified, viewGroup.DataVersion);
                                        NotifyViewGroupModified(viewGroup, ViewChangeType.ViewGroupChange);
                                    }
                                });
                                break;
                        }
                    }
                    else // Group
                    {
                        switch (data.Action)
                        {
                            case Action.Added:
                                var addedGroupData = Task.Run(async () =>
                                {
                                    GroupData groupData = await _viewServerCommunication.GetGroupAsync(data.Id, CancellationToken.None);
                                    return groupData;

                                }).Result;

                                System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                                {
                                    if (!_running) { return; }
                                    // notify is true when the group already exists locally; in
                                    // that case nothing is added.
                                    Group group = GetGroup(data.Id);
                                    bool notify = group != null;

                                    // ReadXMLData rejects XML stamped with another client's
                                    // smartClientId, so such groups are not added.
                                    if (!notify && ReadXMLData(addedGroupData.Xml, out XmlElement xmlElement))
                                    {
                                        var newGroup = new Group(addedGroupData.Description, addedGroupData.LastModified, xmlElement);
                                        newGroup.Groups.AddItem += ItemAdded;
                                        newGroup.Groups.RemoveItem += ItemRemoved;
                                        // The parent may be a view group or a group; view groups
                                        // are checked first.
                                        ViewGroup viewGroup = GetViewGroup(data.ParentId);

                                        if (viewGroup != null)
                                        {
                                            _updatedItemCollection.IgnoreAddedRemovedItemsBegin(newGroup);
                                            try
                                            {
                                                viewGroup.Groups.Add(newGroup);
                                            }
                                            finally
                                            {
                                                _updatedItemCollection.IgnoreAddedRemovedItemsEnd(newGroup);
                                            }
                                        }
                                        else
                                        {
                                            Group parentGroup = GetGroup(data.ParentId);
                                            if (parentGroup != null)
                                            {
                                                // Adding under a group is excluded from change
                                                // tracking, so an item that came from the server is
                                                // not sent back as a create. Adding directly under a
                                                // view group is wrapped the same way.
                                                _updatedItemCollection.IgnoreAddedRemovedItemsBegin(newGroup);
                                                try
                                                {
                                                    parentGroup.Groups.Add(newGroup);
                                                }
                                                finally
                                                {
                                                    _updatedItemCollection.IgnoreAddedRemovedItemsEnd(newGroup);
                                                }
                                                viewGroup = GetViewGroupContaining(parentGroup);
                                            }
                                        }

                                        // When no parent was found, the new group is dropped and
                                        // its handlers are removed.
                                        if (viewGroup != null)
                                        {
                                            NotifyViewGroupModified(viewGroup, ViewChangeType.ViewGroupChange);
                                        }
                                        else
                                        {
                                            newGroup.Groups.AddItem -= ItemAdded;
                                            newGroup.Groups.RemoveItem -= ItemRemoved;
                                        }
                                    }
                                });
                                break;

                            case Action.Deleted:
                                System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                                {
                                    if (!_running) { return; }
                                    // Deletion needs no fetch: the group is found locally and
                                    // detached from its own lists first.
                                    Group group = GetGroup(data.Id);

                                    if (group != null)
                                    {
                                        RemoveEvents(group);
                                        ViewGroup viewGroup = group.Parent as ViewGroup;
                                        if (viewGroup != null)
                                        {
                                            viewGroup.Groups.Remove(group);
                                        }
                                        else
                                        {
                                            Group parentGroup = group.Parent as Group;
                                            // For a nested group, the group and every view beneath
                                            // it are marked as ignored while it is removed, so the
                                            // deletion is not sent back to the server.
                                            viewGroup = GetViewGroupContaining(parentGroup);
                                            if (parentGroup != null)
                                            {
                                                ArrayList removedItems = new ArrayList();
                                                removedItems.Add(group);
                                                GetAllViewsInGroupRecursively(group, removedItems);
                                                _updatedItemCollection.IgnoreAddedRemovedItemsBegin(removedItems.Cast<ConfigurationItemBase>());
                                                try
                                                {
                                                    parentGroup.Groups.Remove(group);
                                                }
                                                finally
                                                {
                                                    _updatedItemCollection.IgnoreAddedRemovedItemsEnd(removedItems.Cast<ConfigurationItemBase>());
                                                }
                                            }
                                        }
                                        // viewGroup can be null for a group without a containing
                                        // view group; no notification is sent then.
                                        NotifyViewGroupModified(viewGroup, ViewChangeType.ViewGroupChange);
                                    }
                                });
                                break;

                            case Action.Updated:
                                var updatedGroupData = Task.Run(async () =>
                                {
                                    GroupData groupData = await _viewServerCommunication.GetGroupAsync(data.Id, CancellationToken.None);
                                    return groupData;

                                }).Result;

                                System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                                {
                                    if (!_running) { return; }
                                    Group group = GetGroup(data.Id);

                                    if (group != null && ReadXMLData(updatedGroupData.Xml, out XmlElement xmlElement))
                                    {
                                        // Only groups whose XML passes ReadXMLData are updated.
                                        group.Update(updatedGroupData.Description, updatedGroupData.LastModified, xmlElement);
                                        NotifyViewGroupModified(GetViewGroupContaining(group), ViewChangeType.ViewGroupChange);
                                    }
                                });
                                break;
                        }
                    }
                }
                catch (AggregateException ex)
                {
                    throw ex.InnerException;
                }
            }
        }

        /// <summary>
        /// Same fetch-then-dispatch pattern for views, keyed by view id, with ParentId naming the
        /// containing group.
        /// </summary>
        private void ServiceChannelController_ViewChanged(object sender, List<ViewChangedData> e)
        {
            foreach (ViewChangedData data in e)
            {
                if (!_running) { break; }
                try
                {
                    switch (data.Action)
                    {
                        case Action.Added:

                            var addedViewData = Task.Run(async () =>
                            {
                                ViewData viewData = await _viewServerCommunication.GetViewAsync(data.Id, CancellationToken.None);
                                return viewData;

                            }).Result;

                            System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                            {
                                if (!_running) { return; }
                                Guid viewId = data.Id;
                                // Looks the view up by its id text, which GetView(string) matches
                                // case-insensitively, also searching video wall monitor views.
                                View view = GetView(viewId.ToString());
                                bool notify = view != null;

                                if (!notify)
                                {
                                    Group group = GetGroup(data.ParentId);
                                    // The view is added only when its parent group exists locally
                                    // and the XML passes the smartClientId check.
                                    if (group != null && ReadXMLData(addedViewData.Xml, out XmlElement xmlElement))
                                    {
                                        View newView = new View(xmlElement);

                                        foreach (ViewItemData viewItemData in addedViewData.ViewItems)
                                        {
                                            ViewItemBase viewItemBase = CreateViewItem(viewItemData.Xml);
                                            newView.ViewItems.Add(viewItemBase);
                                        }

                                        _updatedItemCollection.IgnoreAddedRemovedItemsBegin(newView);
                                        try
                                        {
                                            group.Views.Add(newView);
                                        }
                                        finally
                                        {
                                            _updatedItemCollection.IgnoreAddedRemovedItemsEnd(newView);
                                        }

                                        ViewGroup viewGroup = GetViewGroupContaining(group);
                                        NotifyViewGroupModified(viewGroup, ViewChangeType.ViewChange, data.Id);
                                    }
                                }
                            });
                            break;

                        case Action.Deleted:
                            System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                            {
                                if (!_running) { return; }
                                Guid viewId = data.Id;
                                View view = GetView(viewId.ToString());

                                if (view != null)
                                {
                                    // view.Parent is taken as the group, and tracking is
                                    // suppressed so the removal is not sent back.
                                    Group parentGroup = view.Parent as Group;
                                    _updatedItemCollection.IgnoreAddedRemovedItemsBegin(view);
                                    try
                                    {
                                        parentGroup.Views.Remove(view);
                                    }
                                    finally
                                    {
                                        _updatedItemCollection.IgnoreAddedRemovedItemsEnd(view);
                                    }

                                    ViewGroup viewGroup = GetViewGroupContaining(parentGroup);
                                    NotifyViewGroupModified(viewGroup, ViewChangeType.ViewChange, data.Id);
                                }
                            });
                            break;

                        case Action.Updated:
                            var updatedViewData = Task.Run(async () =>
                            {
                                ViewData viewData = await _viewServerCommunication.GetViewAsync(data.Id, CancellationToken.None);
                                return viewData;

                            }).Result;

                            System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                            {
                                if (!_running) { return; }
                                Guid viewId = data.Id;
                                View view = GetView(viewId.ToString());

                                if (view != null && ReadXMLData(updatedViewData.Xml, out XmlElement xmlElement))
                                {
                                    // View-level XML is applied in place, so the same View object
                                    // stays in the tree.
                                    view.Update(xmlElement);

                                    Dictionary<Guid, ViewItemBase> oldNewViewItemMappings = new();

                                    // With equal item counts, items are compared pairwise by
                                    // position, and only changed ones are replaced and
                                    // initialized; the mapping records each old id against the new
                                    // or kept item for reselection. With different counts, all
                                    // items are rebuilt and the mapping stays empty, so the
                                    // previously selected item cannot be reselected.
                                    if (view.ViewItems.Count == updatedViewData.ViewItems.Count)
                                    {
                                        for (int i = 0; i < view.ViewItems.Count; i++)
                                        {
                                            ViewItemBase oldViewItem = view.ViewItems[i] as ViewItemBase;
                                            ViewItemBase newViewItem = CreateViewItem(updatedViewData.ViewItems[i].Xml);

                                            if (!oldViewItem.CompareContent(newViewItem))
                                            {
                                                InitializeDrarivel(newViewItem as PlatformViewItem, view.Id, i);
                                                view.ViewItems.ReplaceAt(i, newViewItem);

                                                oldNewViewItemMappings.Add(oldViewItem.Id, newViewItem);
                                            }
                                            else
                                            {
                                                oldNewViewItemMappings.Add(oldViewItem.Id, oldViewItem);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        view.ViewItems.Clear();
                                        foreach (ViewItemData viewItemData in updatedViewData.ViewItems)
                                        {
                                            ViewItemBase viewItemBase = CreateViewItem(viewItemData.Xml);
                                            InitializeDrarivel(viewItemBase as PlatformViewItem, view.Id, view.ViewItems.Count);
                                            view.ViewItems.Add(viewItemBase);
                                        }
                                    }

                                    NotifyAndReselectView(view, oldNewViewItemMappings, ViewChangeType.ViewChange);
                                }
                            });
                            break;
                    }
                }
                catch (AggregateException ex)
                {
                    throw ex.InnerException;
                }
            }
        }

        /// <summary>
        /// Calls Initialize with the view id, the slot index and true; items that are not a
        /// PlatformViewItem are left as they are.
        /// </summary>
        private void InitializeDrarivel(PlatformViewItem viewItem, Guid viewId, int index)
        {
            if (viewItem != null)
            {
                viewItem.Initialize(viewId, index, true);
            }
        }

        /// <summary>
        /// Handles only Updated notifications for single items: the parent view is fetched, and the
        /// item is found by id in the server's item list.
        /// </summary>
        private void ServiceChannelController_ViewItemChanged(object sender, List<ViewItemChangedData> e)
        {
            foreach (ViewItemChangedData data in e)
            {
                if (!_running) { break; }
                try
                {
                    switch (data.Action)
                    {
                        case Action.Updated:
                            var updatedViewData = Task.Run(async () =>
                            {
                                ViewData viewData = await _viewServerCommunication.GetViewAsync(data.ParentId, CancellationToken.None);
                                return viewData;

                            }).Result;

                            System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                            {
                                if (!_running) { return; }
                                View view = GetView(data.ParentId.ToString());
                                if (view != null)
                                {
                                    bool update = false;

                                    Dictionary<Guid, ViewItemBase> oldNewViewItemMappings = new();

                                    for (int i = 0; i < updatedViewData.ViewItems.Count; i++)
                                    {
                                        ViewItemData updatedViewItem = updatedViewData.ViewItems[i];
                                        if (updatedViewItem.Id.Equals(data.Id))
                                        {
                                            // Changes whose SmartClientId equals this
                                            // application's id are skipped, as are items whose
                                            // content is unchanged. The loop stops at the first id
                                            // match either way.
                                            if (updatedViewItem.SmartClientId != SmartClientId.SmartClientApplicationId)
                                            {
                                                // The local item at the server's position i is the
                                                // one replaced, so the local list and the server
                                                // list must be in the same order.
                                                ViewItemBase oldViewItem = view.ViewItems[i] as ViewItemBase;
                                                ViewItemBase newViewItem = CreateViewItem(updatedViewItem.Xml);

                                                if (!oldViewItem.CompareContent(newViewItem))
                                                {
                                                    InitializeDrarivel(newViewItem as PlatformViewItem, view.Id, i);
                                                    view.ViewItems.ReplaceAt(i, newViewItem);

                                                    oldNewViewItemMappings.Add(oldViewItem.Id, newViewItem);

                                                    update = true;
                                                }
                                                else
                                                {
                                                    oldNewViewItemMappings.Add(oldViewItem.Id, oldViewItem);
                                                }
                                            }
                                            break;
                                        }
                                    }
                                    if (update)
                                    {
                                        NotifyAndReselectView(view, oldNewViewItemMappings, ViewChangeType.ViewItemChange);
                                    }
                                }
                            });
                            break;
                    }
                }
                catch (AggregateException ex)
                {
                    throw ex.InnerException;
                }
            }
        }

        /// <summary>
        /// Parses the XML and returns its first child as an element. Returns false when parsing
        /// fails, logging both the error and the XML, or when the element carries a smartClientId
        /// other than this application's. Otherwise it strips the attribute and returns true; a
        /// missing or blank attribute counts as accepted.
        /// </summary>
        private bool ReadXMLData(string xmlString, out XmlElement result)
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(xmlString);
            }
            catch (Exception e)
            {
                Application.Logger.LogError("ViewGroupManagerServiceChannel: Error loading View XML Document. Exception: {Exception}", e);
                Application.Logger.LogError("ViewGroupManagerServiceChannel: Faulty View XML Document: {Xml}", xmlString);
                result = null;
                return false;
            }
            result = doc.FirstChild as XmlElement;
            string smartClientId = result?.GetAttribute(SMARTCLIENT_ID_XML_STRING);
            if (!string.IsNullOrWhiteSpace(smartClientId) &&
                smartClientId != SmartClientId.SmartClientApplicationId.ToString())
            {
                return false;
            }

            result?.Attributes.RemoveNamedItem(SMARTCLIENT_ID_XML_STRING);

            return true;
        }

        /// <summary>
        /// When the changed view is the globally selected one, reselects it after notifying. It
        /// also reselects the item that the old selected item maps to: the replacement, the kept
        /// item, or none when unmapped. KeepMaximizedViewItem is turned off during reselection and
        /// restored in finally, even if notification throws.
        /// </summary>
        private void NotifyAndReselectView(View view, Dictionary<Guid, ViewItemBase> oldViewItemMapping, ViewChangeType viewChangeType)
        {
            ViewGroup viewGroup = GetViewGroupContaining(view);

            View reselectView = null; ;
            ViewItemBase reselectViewItem = null;
            if (_applicationController.GlobalViewSelection.SelectedView == view)
            {
                reselectView = view;
                if (_applicationController.GlobalViewSelection.SelectedViewItem != null &&
                    oldViewItemMapping.TryGetValue(_applicationController.GlobalViewSelection.SelectedViewItem.Id, out var viewItem))
                {
                    reselectViewItem = viewItem;
                }
            }

            bool keepMaximizedViewItem = reselectView?.KeepMaximizedViewItem ?? false;
            try
            {
                NotifyViewGroupModified(viewGroup, viewChangeType, view.Id);

                if (reselectView != null)
                {
                    reselectView.KeepMaximizedViewItem = false;
                    _applicationController.GlobalViewSelection.SelectedViewSelector.SetSelectedView(reselectView, true, SelectionSetterLevel.Window);
                    _applicationController.GlobalViewSelection.SelectedViewSelector.RequestViewItemSelectionChange(reselectViewItem, true);
                }
            }
            finally
            {
                if (reselectView != null)
                {
                    reselectView.KeepMaximizedViewItem = keepMaximizedViewItem;
                }
            }

        }
        #endregion
    }
}
