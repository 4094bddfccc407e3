/*
 * Shows a list of dynamical data types and options, raises an event when the user presses add,
 * change or delete, and lets a host keep the list in step through the add, remove and replace
 * methods. The items sit in an observable collection, and its default collection view sorts them
 * by Id and filters them by free search text plus an exact scope string. The dialog purpose
 * decides whether the edit buttons show. On each Loaded event, permission checks can then hide the
 * data grid or the buttons. Data comes from a data-access object chosen by a global selector and
 * is reloaded on demand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.GlobalDefinitions;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Common.Service;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Plugin.WPFControls.CommonCode;

namespace VideoOS.IM.Plugin.WPFControls.ManagementClient.DynamicalDataTypesAndOptions
{
    /// <summary>
    ///     Interaction logic for ManageDynamicalDataTypesAndOptions.xaml
    /// </summary>
    public partial class ManageDynamicalDataTypesAndOptions : UserControl
    {
        #region Private fields

        DtoDynamicalDataTypesAndOptions _currentSelectedDynamicalDataTypesAndOptions;
        private string _searchTextValue;

        #endregion Private fields

        #region Properties

        /// <summary>
        /// Null when the global selector has no delegate or the delegate returns null; reloading
        /// then leaves the list empty instead of failing.
        /// </summary>
        public ADtoDAL dtoDAL { get; set; }

        public ObservableCollection<DtoDynamicalDataTypesAndOptions> DynamicalDataTypesAndOptionsObservableList { get; set; }

        public ICollectionView DynamicalDataTypesAndOptionsView { get; set; }

        /// <summary>
        /// Setting a different instance reruns UpdateUI, which sets button visibility from the
        /// dialog purpose alone. A new selection can therefore show buttons that CheckPermissions
        /// hid on Loaded.
        /// </summary>
        public DtoDynamicalDataTypesAndOptions CurentSelectedDynamicalDataTypesAndOptions
        {
            get => _currentSelectedDynamicalDataTypesAndOptions;
            set
            {
                if (!ReferenceEquals(_currentSelectedDynamicalDataTypesAndOptions, value))
                {
                    _currentSelectedDynamicalDataTypesAndOptions = value;
                    UpdateUI();
                    NotifyPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Each change reapplies the view filter at once, so the list narrows as the text changes.
        /// </summary>
        public string searchTextValue
        {
            get => _searchTextValue;
            set
            {
                if (_searchTextValue != value)
                {
                    _searchTextValue = value;
                    NotifyPropertyChanged();
                    DynamicalDataTypesAndOptionsView?.Refresh();
                }
            }
        }

        private EListDialogPurpose _dialogPurpose;
        public EListDialogPurpose DialogPurpose
        {
            get => _dialogPurpose;
            set
            {
                if (_dialogPurpose != value)
                {
                    _dialogPurpose = value;
                    UpdateUI();
                    NotifyPropertyChanged();
                }
            }
        }

        private bool _showSelectColumn;
        /// <summary>
        /// Set only by SetPurpose, true just for the multi-select purpose.
        /// </summary>
        public bool ShowSelectColumn
        {
            get => _showSelectColumn;
            set
            {
                if (_showSelectColumn != value)
                {
                    _showSelectColumn = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private string _scopeFilterString;
        /// <summary>
        /// The filter requires exact equality with each item's PropertyScopeStr. While this is
        /// null, only items whose scope string is also null are shown. The view refresh here is not
        /// null-guarded, so it relies on the constructor having created the view.
        /// </summary>
        public string ScopeFilterString
        {
            get => _scopeFilterString;
            set
            {
                if (_scopeFilterString != value)
                {
                    _scopeFilterString = value;
                    DynamicalDataTypesAndOptionsView.Refresh();
                    NotifyPropertyChanged();
                }
            }
        }

        #endregion Properties

        #region constructor
        public ManageDynamicalDataTypesAndOptions()
          : this(new List<DtoDynamicalDataTypesAndOptions>())
        {
        }

        /// <summary>
        /// InitializeComponent must run before SetPurpose, because UpdateUI touches the button
        /// fields it creates.
        /// </summary>
        public ManageDynamicalDataTypesAndOptions(List<DtoDynamicalDataTypesAndOptions> dynamicalDataTypesAndOptions)
        {
            InitializeComponent();

            dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();

            // Runs before the collection and view exist, which is fine because only button
            // visibility is touched.
            SetPurpose(EListDialogPurpose.CompleteUserInterface);

            DynamicalDataTypesAndOptionsObservableList = new ObservableCollection<DtoDynamicalDataTypesAndOptions>(dynamicalDataTypesAndOptions);

            // The default view is shared by every binding to this same collection, so its sort and
            // filter apply wherever the collection is bound.
            DynamicalDataTypesAndOptionsView = CollectionViewSource.GetDefaultView(DynamicalDataTypesAndOptionsObservableList);
            DynamicalDataTypesAndOptionsView.SortDescriptions.Clear();
            // The sort is by property name, so "Id" must stay the name of a property on the DTO.
            DynamicalDataTypesAndOptionsView.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Ascending));
            DynamicalDataTypesAndOptionsView.Filter = DynamicalTypesAndOptions_Filter;

            DataContext = this;

            // This runs on every Loaded event, after UpdateUI. The button visibility it sets
            // replaces what the dialog purpose set, except that the select purposes keep the
            // buttons collapsed.
            Loaded += (sender, args) =>
            {
                CheckPermissions();
                if (DialogPurpose == EListDialogPurpose.SelectFromList || DialogPurpose == EListDialogPurpose.SelectMultipleFromList)
                {
                    UpdateUI();
                }
            };
        }

        public void SetPurpose(EListDialogPurpose inPurpose)
        {
            DialogPurpose = inPurpose;
            // Multi-select is the only purpose that shows the selection column.
            ShowSelectColumn = DialogPurpose == EListDialogPurpose.SelectMultipleFromList;
            // Called explicitly because the DialogPurpose setter skips UpdateUI when the value is
            // unchanged.
            UpdateUI();
        }
        #endregion constructor

        #region search and filter
        /// <summary>
        /// Items that are not of the DTO type always pass. With blank or whitespace search text,
        /// only the scope test applies.
        /// </summary>
        private bool DynamicalTypesAndOptions_Filter(object item)
        {
            bool defaultComparationToUse = GlobalFunctionsWPFControls.DefaultSearchComparationType_IsAndTypeOfSearch;
            // Null means no test has run yet; the final return treats it as a pass.
            bool? matching = null;

            if (item is DtoDynamicalDataTypesAndOptions dynamicalDataTypesAndOptions)
            {
                if (!string.IsNullOrWhiteSpace(searchTextValue))
                {
                    // The fold starts from the global default flag, and each field's hit is
                    // combined in using that same flag.
                    bool _match = defaultComparationToUse;
                    // A null field gives a null int?, and null >= 0 is false, so a missing field
                    // counts as no hit and never throws.
                    _match = GlobalFunctionsWPFControls.SearchTextCompareFunction(_match, dynamicalDataTypesAndOptions.Title?.IndexOf(searchTextValue, StringComparison.InvariantCultureIgnoreCase) >= 0, defaultComparationToUse);
                    _match = GlobalFunctionsWPFControls.SearchTextCompareFunction(_match, dynamicalDataTypesAndOptions.Description?.IndexOf(searchTextValue, StringComparison.InvariantCultureIgnoreCase) >= 0, defaultComparationToUse);
                    _match = GlobalFunctionsWPFControls.SearchTextCompareFunction(_match, dynamicalDataTypesAndOptions.Name?.IndexOf(searchTextValue, StringComparison.InvariantCultureIgnoreCase) >= 0, defaultComparationToUse);
                    _match = GlobalFunctionsWPFControls.SearchTextCompareFunction(_match, dynamicalDataTypesAndOptions.ValueStr?.IndexOf(searchTextValue, StringComparison.InvariantCultureIgnoreCase) >= 0, defaultComparationToUse);
                    matching = _match;
                }
                // Runs after the text test and can only exclude. An item that matches the text but
                // has another scope is hidden.
                if ( dynamicalDataTypesAndOptions.PropertyScopeStr != ScopeFilterString )
                {
                    matching = false;
                }
            }

            return matching == null || matching.Value;
        }
        #endregion search and filter

        #region Load data
        /// <summary>
        /// Does a full reload: fetches the list, clears the collection and re-adds every item, then
        /// refreshes the view to reapply the sort and filter.
        /// </summary>
        public void ReloadIncidentSequence()
        {
            // Each step is null-conditional, so a missing data-access object, sub-object, result
            // or value all end with an empty list.
            var dtos = dtoDAL?.GetDynamicalDataTypesAndOptionsDAL()?.GetList()?.Value?.ToList();
            if (DynamicalDataTypesAndOptionsObservableList == null)
            {
                DynamicalDataTypesAndOptionsObservableList = new ObservableCollection<DtoDynamicalDataTypesAndOptions>();
            }

            // The clear happens even when the fetch returned nothing, so a failed fetch empties
            // the visible list.
            DynamicalDataTypesAndOptionsObservableList.Clear();

            if (dtos != null && dtos.Any())
            {
                foreach (DtoDynamicalDataTypesAndOptions dto in dtos)
                {
                    DynamicalDataTypesAndOptionsObservableList.Add(dto);
                }
            }
            DynamicalDataTypesAndOptionsView.Refresh();
        }
        #endregion Load data

        #region Add, Change, Delete element to list

        /// <summary>
        /// Null input and an item already in the collection are ignored, so repeated calls never
        /// create duplicates. Contains uses the DTO's equality.
        /// </summary>
        public void AddNewObjectToList(DtoDynamicalDataTypesAndOptions inNewObject)
        {
            if (inNewObject != null && DynamicalDataTypesAndOptionsObservableList != null && !DynamicalDataTypesAndOptionsObservableList.Contains(inNewObject))
            {
                DynamicalDataTypesAndOptionsObservableList.Add(inNewObject);
            }
        }

        /// <summary>
        /// Null input and an item not in the collection are ignored.
        /// </summary>
        public void RemoveObjectFromList(DtoDynamicalDataTypesAndOptions inNewObject)
        {
            if (inNewObject != null && DynamicalDataTypesAndOptionsObservableList != null && DynamicalDataTypesAndOptionsObservableList.Contains(inNewObject))
            {
                DynamicalDataTypesAndOptionsObservableList.Remove(inNewObject);
            }
        }

        /// <summary>
        /// Replaces by removing the old item and then adding the new one. The new item is therefore
        /// added at the end of the collection, and the view places it by its Id.
        /// </summary>
        public void ReplaceObjectInList(DtoDynamicalDataTypesAndOptions inNewObject, DtoDynamicalDataTypesAndOptions inOldObject)
        {
            if (DynamicalDataTypesAndOptionsObservableList != null)
            {
                // The saved position is the view's current index, not the item. If the current
                // item was third and the new Id sorts it first, index 2 then points at a different
                // item.
                var position = DynamicalDataTypesAndOptionsView?.CurrentPosition;

                if (DynamicalDataTypesAndOptionsObservableList.Contains(inOldObject))
                {
                    DynamicalDataTypesAndOptionsObservableList.Remove(inOldObject);
                }

                // If the new item is already present, nothing is added, and the method just
                // removes the old one.
                if (!DynamicalDataTypesAndOptionsObservableList.Contains(inNewObject))
                {
                    DynamicalDataTypesAndOptionsObservableList.Add(inNewObject);
                }
                if ((DynamicalDataTypesAndOptionsView != null) && position != null)
                {
                    DynamicalDataTypesAndOptionsView.MoveCurrentToPosition(position.Value);
                }
            }
        }
        #endregion Add, Change, Delete element to list

        #region Interact with main dialog

        public event EventHandler<UserActionEventArguments<DtoDynamicalDataTypesAndOptions, EManageDynamicalDataTypesAndOptionsActionId>> UserActionExecuted;

        /// <summary>
        /// The event sender is always this control. The clicked button travels inside the arguments
        /// as the control sender, with an optional list for multi-selection.
        /// </summary>
        private void NotifyUserActionExecuted(object inControlSender, DtoDynamicalDataTypesAndOptions inSelectedObjectInstance, EManageDynamicalDataTypesAndOptionsActionId inActionId, List<DtoDynamicalDataTypesAndOptions> inMultipleSelectedObjectInstance = null)
        {
            UserActionExecuted?.Invoke(this, new UserActionEventArguments<DtoDynamicalDataTypesAndOptions, EManageDynamicalDataTypesAndOptionsActionId>(inControlSender, inSelectedObjectInstance, inActionId, inMultipleSelectedObjectInstance));
        }
        #endregion Interact with main dialog

        #region Notify property changed

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this with no
        /// argument.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion Notify property changed

        #region Handle control events

        /// <summary>
        /// Both select purposes hide every edit button. Any other purpose shows them all, and
        /// CheckPermissions may narrow that later.
        /// </summary>
        private void UpdateUI()
        {
            if (DialogPurpose == EListDialogPurpose.SelectFromList)
            {
                button_add.Visibility = Visibility.Collapsed;
                button_change.Visibility = Visibility.Collapsed;
                button_delete.Visibility = Visibility.Collapsed;
            }
            else if (DialogPurpose == EListDialogPurpose.SelectMultipleFromList)
            {
                button_add.Visibility = Visibility.Collapsed;
                button_change.Visibility = Visibility.Collapsed;
                button_delete.Visibility = Visibility.Collapsed;
            }
            else
            {
                button_add.Visibility = Visibility.Visible;
                button_change.Visibility = Visibility.Visible;
                button_delete.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Read permission decides whether the grid or the "information unavailable" panel shows.
        /// Within read access, write permission alone decides each of the three buttons.
        /// </summary>
        private void CheckPermissions()
        {
            if (GlobalFunctionsWPFControls.CheckPermission("77FA1106-FA1D-4C52-A945-B6F87F89DEEC", "GENERIC_READ"))
            {
                Grid_DynamicalDTAO.Visibility = Visibility.Visible;

                // These three lines are overwritten by the write checks below them.
                button_change.Visibility = Visibility.Visible;
                button_add.Visibility = Visibility.Visible;
                button_delete.Visibility = Visibility.Visible;

                Grid_InformationUnavailableForDynamicalDTAO.Visibility = Visibility.Hidden;

                if (GlobalFunctionsWPFControls.CheckPermission("77FA1106-FA1D-4C52-A945-B6F87F89DEEC", "GENERIC_WRITE"))
                {
                    button_change.Visibility = Visibility.Visible;
                }
                else
                {
                    button_change.Visibility = Visibility.Collapsed;
                }

                if (GlobalFunctionsWPFControls.CheckPermission("77FA1106-FA1D-4C52-A945-B6F87F89DEEC", "GENERIC_WRITE"))
                {
                    button_add.Visibility = Visibility.Visible;
                }
                else
                {
                    button_add.Visibility = Visibility.Collapsed;
                }

                if(GlobalFunctionsWPFControls.CheckPermission("77FA1106-FA1D-4C52-A945-B6F87F89DEEC", "GENERIC_WRITE"))
                {
                    button_delete.Visibility = Visibility.Visible;
                }
                else
                {
                    button_delete.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                Grid_DynamicalDTAO.Visibility = Visibility.Collapsed;

                button_change.Visibility = Visibility.Collapsed;
                button_add.Visibility = Visibility.Collapsed;
                button_delete.Visibility = Visibility.Collapsed;

                Grid_InformationUnavailableForDynamicalDTAO.Visibility = Visibility.Visible;
            }
        }

        private void Button_add_Click(object sender, RoutedEventArgs e)
        {
            // The current selection may be null here, and it is passed through unchanged to
            // whoever handles the event.
            NotifyUserActionExecuted(sender, CurentSelectedDynamicalDataTypesAndOptions, EManageDynamicalDataTypesAndOptionsActionId.CreateNew);
        }

        private void Button_change_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurentSelectedDynamicalDataTypesAndOptions, EManageDynamicalDataTypesAndOptionsActionId.Edit);
        }

        private void Button_delete_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurentSelectedDynamicalDataTypesAndOptions, EManageDynamicalDataTypesAndOptionsActionId.Delete);
        }
        private void button_refresh_Click(object sender, RoutedEventArgs e)
        {
            // In this case, we only support "Soft reaload"  
            ReloadIncidentSequence();
        }
        #endregion Handle control events
    }
}
