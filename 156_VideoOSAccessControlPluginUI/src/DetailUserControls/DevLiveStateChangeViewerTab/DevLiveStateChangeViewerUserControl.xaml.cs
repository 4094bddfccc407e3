/*
 * Keeps a newest-first log of live state changes and state invalidations for one access control
 * system, and shows the properties of the state in the selected row. Init stores the system
 * manager and subscribes to the StatesChanged and StatesInvalidated events of the shared
 * configuration manager. Both handlers move themselves onto the control's UI thread, ignore events
 * for other systems and insert StateChangeInfo rows at the top of the bound collection. Close
 * unsubscribes, empties the log and nulls the manager, so that any handler call still queued on
 * the dispatcher returns without adding rows.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.Internal.EventServer;

using DrawingImage = System.Drawing.Image;
using MediaImageSource = System.Windows.Media.ImageSource;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.AccessControl.Plugin.Properties;
using System.Windows.Controls.Primitives;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.DevLiveStateChangeViewerTab
{
    /// <summary>
    /// Interaction logic for DevLiveStateChangeViewerUserControl.xaml
    /// </summary>
    public partial class DevLiveStateChangeViewerUserControl : System.Windows.Controls.UserControl, IDetailUserControl
    {
        // Needed input parameters
        private AccessControlSystemManager _accessControlSystemManager;
        private AccessControlClient _accessControlClient;

        /// <summary>
        /// The one collection the log grid shows for the control's whole life. Rows are added only
        /// at index 0 and removed only by Close, which clears it in place so the binding stays
        /// valid.
        /// </summary>
        private ObservableCollection<StateChangeInfo> _accessControlStateChangeInfos = new ObservableCollection<StateChangeInfo>();

        #region Initialization 

        public DevLiveStateChangeViewerUserControl()
        {
            InitializeComponent();

            // Bound once here; because the collection raises change notifications, later inserts
            // appear in the grid without rebinding.
            _stateChangesDataGrid.ItemsSource = _accessControlStateChangeInfos;
        }

        public void Init(AccessControlSystemManager accessControlSystemManager, AccessControlClient accessControlClient, AccessControlClient accessControlClientExtendedTimeout)
        {
            // Only the client is checked. A null system manager is accepted, and the handlers then
            // ignore every event because of their null checks.
            if (accessControlClient == null)
                throw new ArgumentNullException("accessControlClient");

            _accessControlSystemManager = accessControlSystemManager;
            _accessControlClient = accessControlClient;

            // Removing before adding keeps a second Init call from subscribing the handler twice,
            // which would log every change twice; removing a handler that is not subscribed does
            // nothing.
            AccessControlSystemConfigurationManager.Instance.StatesChanged -= AccessControlSystemConfigurationManager_StatesChanged;
            AccessControlSystemConfigurationManager.Instance.StatesChanged += AccessControlSystemConfigurationManager_StatesChanged;

            AccessControlSystemConfigurationManager.Instance.StatesInvalidated -= AccessControlSystemConfigurationManager_StatesInvalidated;
            AccessControlSystemConfigurationManager.Instance.StatesInvalidated += AccessControlSystemConfigurationManager_StatesInvalidated;
        }

        public System.Windows.Controls.UserControl WPFUserControl
        {
            get { return this; }
        }

        public bool SomeConfigarationChangesPending { get; set; }

        public event EventHandler ConfigurationChangedByUser = (object a, EventArgs b) => { };
        public event EventHandler ForceSaveConfiguration = (object a, EventArgs b) => { };

        public void Close()
        {
            // The configuration manager is a shared static instance, so it keeps a reference to
            // this control through these handlers and keeps calling them until they are removed
            // here.
            AccessControlSystemConfigurationManager.Instance.StatesChanged -= AccessControlSystemConfigurationManager_StatesChanged;
            AccessControlSystemConfigurationManager.Instance.StatesInvalidated -= AccessControlSystemConfigurationManager_StatesInvalidated;

            _accessControlStateChangeInfos.Clear();

            // Nulling the manager is what stops handler calls that were posted with BeginInvoke
            // before the unsubscribe from adding rows.
            _accessControlSystemManager = null;
        }

        public bool ValidateConfiguration()
        {
            return true;
        }

        public void ApplyConfigurationToAccessControlSystemItem()
        {
            // Nothing to apply
        }

        /// <summary>
        /// One row of the log. NewAccessControlState is kept so that selecting the row can show the
        /// state's properties; rows made for invalidations leave it and the icon null.
        /// </summary>
        private class StateChangeInfo
        {
            public MediaImageSource IconImageSource { get; set; }
            public DateTime Timestamp { get; set; }
            public string AccessControlSystemName { get; set; }
            public string SourceItemName { get; set; }
            public string NewStates { get; set; }
            public string NewCategories { get; set; }
            public AccessControlState NewAccessControlState { get; set; }
        }

        #endregion
        #region Event Handlers

        private void _stateChangesDataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            StateChangeInfo select = _stateChangesDataGrid.SelectedItem as StateChangeInfo;
            // An empty selection, or an invalidation row with no state, clears the properties grid
            // instead of leaving the previous row's properties on screen.
            if (select != null && select.NewAccessControlState != null)
            {
                _newStatePropertiesDataGrid.ItemsSource = select.NewAccessControlState.Properties;
            }
            else
            {
                _newStatePropertiesDataGrid.ItemsSource = null;
            }
        }

        private void AccessControlSystemConfigurationManager_StatesChanged(object sender, AccessControlSystemConfigurationManager.StatesChangedEventArgs e)
        {
            // Dispatcher.CurrentDispatcher belongs to the calling thread, so a call from another
            // thread is re-posted with the same arguments to the control's dispatcher and this
            // call returns. The re-posted call passes the check and runs on the UI thread, where
            // the bound collection has to be changed.
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != this.Dispatcher)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => AccessControlSystemConfigurationManager_StatesChanged(sender, e)));
                return;
            }

            if (_accessControlSystemManager == null)
                return;

            // An event can carry states from several systems. Only states whose system Id matches
            // this tab's manager become rows, and each matching state gives exactly one row.
            foreach (var accessControlState in e.ChangedStates)
            {
                if (_accessControlSystemManager.Id == accessControlState.AccessControlSystemId)
                {
                    // If the lookup gives nothing, or gives an element that is not an
                    // operationable instance, the row shows "<unknown>" as its source.
                    AccessControlOperationableInstance accessControlOperationableInstance = _accessControlSystemManager.GetAccessControlElement(accessControlState.AccessControlOperationableInstanceId) as AccessControlOperationableInstance;

                    StateChangeInfo stateChangeInfo = new StateChangeInfo();
                    stateChangeInfo.IconImageSource = BitmapConverter.ConvertImageToImageSource(IconHandler.IconToBitmap(IconHandler.GetIcon(accessControlState.IconKey)));
                    stateChangeInfo.AccessControlSystemName = _accessControlSystemManager.Name;
                    stateChangeInfo.SourceItemName = accessControlOperationableInstance != null ? accessControlOperationableInstance.Name : "<unknown>";
                    stateChangeInfo.NewStates = BuildStateString(accessControlState);
                    stateChangeInfo.NewCategories = BuildCategoryString(accessControlState);
                    stateChangeInfo.NewAccessControlState = accessControlState;
                    // Rows for real state changes use the state's own ReceivedTime, while
                    // invalidation rows below use the current UTC time at handling.
                    stateChangeInfo.Timestamp = accessControlState.ReceivedTime;

                    // Inserting at index 0 keeps the newest row on top: for a batch with states A
                    // then B, B ends up above A.
                    _accessControlStateChangeInfos.Insert(0, stateChangeInfo);
                }
            }
        }

        private void AccessControlSystemConfigurationManager_StatesInvalidated(object sender, AccessControlSystemConfigurationManager.StatesInvalidatedEventArgs e)
        {
            if (System.Windows.Threading.Dispatcher.CurrentDispatcher != this.Dispatcher)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => AccessControlSystemConfigurationManager_StatesInvalidated(sender, e)));
                return;
            }

            if (_accessControlSystemManager == null)
                return;

            if (_accessControlSystemManager.Id != e.AccessControlSystem.Id)
                return;

            // A non-empty list gives one row per invalidated instance. An empty list is treated as
            // the whole system being invalidated and gives a single row with an empty source name.
            if (e.InvalidatedOperationableInstances.Any())
            {
                foreach (AccessControlOperationableInstance accessControlOperationableInstance in e.InvalidatedOperationableInstances)
                {
                    StateChangeInfo stateChangeInfo = new StateChangeInfo();
                    stateChangeInfo.AccessControlSystemName = _accessControlSystemManager.Name;
                    stateChangeInfo.SourceItemName = accessControlOperationableInstance != null ? accessControlOperationableInstance.Name : "<unknown>";
                    stateChangeInfo.NewStates = "<invalidated>";
                    stateChangeInfo.NewCategories = string.Empty;
                    stateChangeInfo.NewAccessControlState = null;
                    stateChangeInfo.Timestamp = DateTime.UtcNow;

                    _accessControlStateChangeInfos.Insert(0, stateChangeInfo);
                }
            }
            else
            {
                StateChangeInfo stateChangeInfo = new StateChangeInfo();
                stateChangeInfo.AccessControlSystemName = _accessControlSystemManager.Name;
                stateChangeInfo.SourceItemName = string.Empty;
                stateChangeInfo.NewStates = "<all states invalidated>";
                stateChangeInfo.NewCategories = string.Empty;
                stateChangeInfo.NewAccessControlState = null;
                stateChangeInfo.Timestamp = DateTime.UtcNow;

                _accessControlStateChangeInfos.Insert(0, stateChangeInfo);
            }
        }

        /// <summary>
        /// Joins the names of the state's state types with ", ", using "&lt;unknown&gt;" for any Id
        /// that does not resolve to a state type. For Ids naming "Open" and an unresolvable
        /// element, the result is "Open, &lt;unknown&gt;". A null state or an empty Id list gives
        /// "&lt;undetermined&gt;".
        /// </summary>
        private string BuildStateString(AccessControlState accessControlState)
        {
            string stateNames = string.Empty;

            if (accessControlState != null)
            {
                foreach (var stateTypeId in accessControlState.AccessControlStateTypeIds)
                {
                    AccessControlStateType accessControlStateType = _accessControlSystemManager.GetAccessControlElement(stateTypeId) as AccessControlStateType;
                    stateNames = stateNames + (accessControlStateType != null ? accessControlStateType.Name : "<unknown>") + ", ";
                }

                // Drops the trailing ", " left by the loop. The emptiness guard matters because
                // Substring with a length of -2 would throw.
                if (!string.IsNullOrEmpty(stateNames))
                    stateNames = stateNames.Substring(0, stateNames.Length - 2);
            }

            if (string.IsNullOrEmpty(stateNames))
                stateNames = "<undetermined>";

            return stateNames;
        }

        /// <summary>
        /// Joins the names of the categories resolved for the state with ", ", in the same way as
        /// BuildStateString, but a null state or no categories gives an empty string rather than a
        /// placeholder.
        /// </summary>
        private string BuildCategoryString(AccessControlState accessControlState)
        {
            string categoryNames = string.Empty;

            if (accessControlState != null)
            {
                foreach (var category in CategoryHandler.ResolveStateCategories(accessControlState, _accessControlSystemManager))
                {
                    categoryNames = categoryNames + category.Name + ", ";
                }

                if (!string.IsNullOrEmpty(categoryNames))
                    categoryNames = categoryNames.Substring(0, categoryNames.Length - 2);
            }

            return categoryNames;
        }

        #endregion

    }
}
