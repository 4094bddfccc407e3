/*
 * A WPF list control that loads incident calls from the data-access layer into an observable
 * collection, shows them through a sorted and filtered collection view, and reports each button
 * click to the host through UserActionExecuted. The dialog purpose chooses which buttons are shown
 * in UpdateUI. On every Loaded, CheckPermissions then sets the add, change and delete buttons from
 * read and write permissions, and UpdateUI runs again for the select purposes. Changing the search
 * text refreshes the view so that the filter runs again. After its own edits the host keeps the
 * list current with the add, remove and replace methods, or refills it with ReloadIncidentCall.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentCall;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Plugin.WPFControls.CommonCode;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentCall
{
    /// <summary>
    /// Interaction logic for ManageIncidentCall.xaml
    /// </summary>
    public partial class ManageIncidentCall : UserControl, INotifyPropertyChanged
    {
        //****************************************************************************************
        #region Backing fields for properties

        private DtoIncidentCall _currentSelectedIncidentCall = null;
        /// <summary>
        /// Null or whitespace means no filtering: IncidentImageFilter lets every item through.
        /// </summary>
        private string _searchTextValue = null;
        /// <summary>
        /// Starts as ViewList, so the constructor's SetPurpose(ViewList) does not change the value
        /// and the DialogPurpose setter does not run UpdateUI.
        /// </summary>
        private EListDialogPurpose _dialogPurpose = EListDialogPurpose.ViewList;
        /// <summary>
        /// SetPurpose sets this to true only for SelectMultiple; the setter raises PropertyChanged
        /// so bindings follow.
        /// </summary>
        private bool _showSelectColumn = false;

        #endregion Backing fields for properties

        //****************************************************************************************
        #region Public properties

        public VideoOS.IM.Common.Service.Abstractions.ADtoDAL dtoDAL { get; set; }
        /// <summary>
        /// The collection wrapped by IncidentCallView. It is changed in place, never replaced after
        /// construction, so the view and its sort and filter stay attached to it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<DtoIncidentCall> IncidentCallObservableList { get; set; }
        /// <summary>
        /// The default view of IncidentCallObservableList, carrying the Id sort and the search
        /// filter.
        /// </summary>
        public System.ComponentModel.ICollectionView IncidentCallView { get; set; }

        /// <summary>
        /// Public property for accessing the current instance for the class <see cref="DtoIncidentCall"/>.
        /// </summary>
        public DtoIncidentCall CurrentSelectedIncidentCall
        {
            get => _currentSelectedIncidentCall;
            set
            {
                // Compares references, so assigning the same instance again raises no
                // notification.
                if (_currentSelectedIncidentCall != value)
                {
                    _currentSelectedIncidentCall = value;
                    UpdateUI();
                    NotifyPropertyChanged();
                }
            }
        }

        public string searchTextValue
        {
            get => _searchTextValue;
            set
            {
                if (_searchTextValue != value)
                {
                    _searchTextValue = value;
                    NotifyPropertyChanged();

                    // Refresh runs IncidentImageFilter again for every item. The null check keeps
                    // the setter usable before the view exists.
                    IncidentCallView?.Refresh();
                }
            }
        }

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
        #endregion Public properties

        //****************************************************************************************
        #region Constructor, Loaded etc
        //****************************************************************************************
        /// <summary>
        /// Public constructor that creates the UI.
        /// </summary>
        public ManageIncidentCall()
        {
            InitializeComponent();
            // The DAL comes from a global selector and may be null. Every DAL call below is
            // null-conditional, so without a DAL the list is simply empty.
            dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();

            // Only touches button visibility, so it can run before the collection and view are
            // created.
            SetPurpose(EListDialogPurpose.ViewList);

            // Any null along the chain yields an empty list instead of an exception.
            var all = dtoDAL?.GetIncidentCallDAL()?.GetList()?.Value?.ToList() ?? new List<DtoIncidentCall>();
            IncidentCallObservableList = new System.Collections.ObjectModel.ObservableCollection<DtoIncidentCall>(all);

            // Every binding to this collection that uses its default view shares this same view,
            // so the sort and filter apply to all of them.
            IncidentCallView = CollectionViewSource.GetDefaultView(IncidentCallObservableList);

            IncidentCallView.SortDescriptions.Clear();
            // Sorts by the property named Id, ascending, so display order does not depend on the
            // order items were inserted.
            IncidentCallView.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Ascending));
            IncidentCallView.Filter = IncidentImageFilter;

            // Loads again from the DAL into the same collection instance, keeping the view
            // attached.
            ReloadIncidentCall();

            // Bindings resolve against this control's own properties, such as searchTextValue and
            // ShowSelectColumn.
            DataContext = this;

            this.Loaded += (sender, args) =>
            {
                // Runs on every Loaded, after the purpose-based visibility. It sets the add,
                // change and delete buttons by permission, except that the select purposes keep
                // them collapsed.
                CheckPermissions();
                // CheckPermissions can make add, change and delete visible. For the select
                // purposes UpdateUI runs again to collapse them. CheckPermissions never touches
                // the close and select buttons.
                if (DialogPurpose == EListDialogPurpose.Select || DialogPurpose == EListDialogPurpose.SelectMultiple)
                {
                    UpdateUI();
                }
            };
        }

        public void SetPurpose(EListDialogPurpose inPurpose)
        {
            DialogPurpose = inPurpose;
            // The select column is shown only for multi-select.
            ShowSelectColumn = DialogPurpose == EListDialogPurpose.SelectMultiple;
            // Called explicitly because the DialogPurpose setter does nothing when the value is
            // unchanged.
            UpdateUI();
        }

        private bool IncidentImageFilter(object item)
        {
            // The same and-type flag is passed as the first and last argument to
            // SearchTextCompareFunction.
            var isAndTypeOfSearch = GlobalFunctionsWPFControls.DefaultSearchComparationType_IsAndTypeOfSearch;
            bool? result = null;

            // Items that are not DtoIncidentCall, and any item while the search is blank, leave
            // result null and stay visible.
            if (item is DtoIncidentCall f && !string.IsNullOrWhiteSpace(searchTextValue))
            {
                // Case-insensitive substring match on Notes. For example, search "fire" on Notes
                // "Fire alarm" gives index 0, a match. Null Notes gives -1, no match.
                result = GlobalFunctionsWPFControls.SearchTextCompareFunction(isAndTypeOfSearch, (f.Notes?.IndexOf(searchTextValue, StringComparison.InvariantCultureIgnoreCase) ?? -1) >= 0, isAndTypeOfSearch);
            }
            // Null means no search was applied, so the item is kept.
            return result ?? true;
        }

        //****************************************************************************************
        /// <summary>
        /// Will try to load all info and actions from DAL and replace items in the internal lists.
        /// </summary>
        public void ReloadIncidentCall()
        {
            // Stays null when there is no DAL or the call returns nothing. The collection is still
            // cleared below.
            var incidentCall = dtoDAL?.GetIncidentCallDAL()?.GetList()?.Value?.ToList();

            if (IncidentCallObservableList == null)
            { IncidentCallObservableList = new System.Collections.ObjectModel.ObservableCollection<DtoIncidentCall>(); }
            // Clearing in place, rather than assigning a new collection, lets the view drop the
            // old items and keep its sort and filter.
            IncidentCallObservableList.Clear();

            // A null or empty result leaves the collection empty.
            if (incidentCall != null && incidentCall.Any())
            {
                foreach (var newObject in incidentCall)
                {
                    IncidentCallObservableList.Add(newObject);
                }
            }
        }

        //****************************************************************************************
        /// <summary>
        /// Adds a new object to the local list
        /// </summary>
        /// <param name="inNewObject"></param>
        public void AddNewObjectToList(DtoIncidentCall inNewObject)
        {
            // Contains uses DtoIncidentCall equality, so an item already present is not added
            // twice.
            if (inNewObject != null && IncidentCallObservableList != null && !IncidentCallObservableList.Contains(inNewObject))
            {
                IncidentCallObservableList.Add(inNewObject);
            }
        }

        /// <summary>
        /// Removes an object from the local list
        /// </summary>
        /// <param name="inNewObject"></param>
        public void RemoveObjectFromList(DtoIncidentCall inNewObject)
        {
            // Nothing happens for null input or for an item not in the collection.
            if (inNewObject != null && IncidentCallObservableList != null && IncidentCallObservableList.Contains(inNewObject))
            {
                IncidentCallObservableList.Remove(inNewObject);
            }
        }

        //****************************************************************************************
        /// <summary>
        /// Replaces one object in the local list.
        /// </summary>
        /// <param name="inNewObject"></param>
        public void ReplaceObjectInList(DtoIncidentCall inNewObject, DtoIncidentCall inOldObject)
        {
            if (IncidentCallObservableList != null)
            {
                // The view's current position is saved as an index so it can be restored after the
                // remove and add.
                int? curPos = null;
                if (IncidentCallView != null)
                {
                    curPos = IncidentCallView.CurrentPosition;
                }

                // The old item is removed first, then the new one is appended. The view's Id sort
                // still places it by Id.
                if (IncidentCallObservableList.Contains(inOldObject))
                {
                    IncidentCallObservableList.Remove(inOldObject);
                }

                // If the new item already compares equal to one in the collection, it is not added
                // again.
                if (!IncidentCallObservableList.Contains(inNewObject))
                {
                    IncidentCallObservableList.Add(inNewObject);
                }

                // Restores the index, not the item. For example, position 2 stays 2 even if
                // removing the old item moved a different call there.
                if (IncidentCallView != null && curPos != null)
                {
                    IncidentCallView.MoveCurrentToPosition((int)curPos);
                }
            }
        }

        //****************************************************************************************
        #endregion Constructor, Loaded etc
        //****************************************************************************************
        #region EventHandler triggered by XAML user actions
        //****************************************************************************************
        public event EventHandler<UserActionEventArguments<DtoIncidentCall, EManageIncidentCallActionId>> UserActionExecuted;

        /// <summary>
        /// The list argument is filled only by multi-select; every other action passes null.
        /// </summary>
        private void NotifyUserActionExecuted(object inControlSender, DtoIncidentCall inSelectedObjectInstance, EManageIncidentCallActionId inCallActionId, List<DtoIncidentCall> inMultipleSelectedObjectInstance = null)
        {
            UserActionExecuted?.Invoke(this, new UserActionEventArguments<DtoIncidentCall, EManageIncidentCallActionId>(inControlSender, inSelectedObjectInstance, inCallActionId, inMultipleSelectedObjectInstance));
        }
        #endregion EventHandler triggered by XAML user actions
        //****************************************************************************************
        #region INotifyPropertyChanged Members
        //****************************************************************************************
        /// <summary>
        /// Event raised when setting via a property.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Call to raise the <see cref="PropertyChanged" />-event.
        /// </summary>
        /// <param name="propertyName">The name of the Property will be passed to listeners.</param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        //****************************************************************************************
        #endregion INotifyPropertyChanged Members
        //****************************************************************************************
        /// <summary>
        /// Updates the visibility and text of the buttons depending on the purpose.
        /// </summary>
        private void UpdateUI()
        {
            //UI gets changed depending on the Purpose
            switch (DialogPurpose)
            {
                // Single select: editing buttons are hidden, and close and select are shown.
                case EListDialogPurpose.Select:
                    {
                        button_add.Visibility = Visibility.Collapsed;
                        button_change.Visibility = Visibility.Collapsed;
                        button_delete.Visibility = Visibility.Collapsed;
                        button_closeWindow.Visibility = Visibility.Visible;
                        button_select.Visibility = Visibility.Visible;
                        button_select.Content = "Select";
                        break;
                    }
                // Same as single select, except the select button is labelled for returning the
                // checked items.
                case EListDialogPurpose.SelectMultiple:
                    {
                        button_add.Visibility = Visibility.Collapsed;
                        button_change.Visibility = Visibility.Collapsed;
                        button_delete.Visibility = Visibility.Collapsed;
                        button_closeWindow.Visibility = Visibility.Visible;
                        button_select.Visibility = Visibility.Visible;
                        button_select.Content = "Select all";
                        break;
                    }
                // Covers ViewList and any purpose not listed above: editing buttons are shown, and
                // close and select are hidden.
                default:
                    {
                        button_add.Visibility = Visibility.Visible;
                        button_change.Visibility = Visibility.Visible;
                        button_delete.Visibility = Visibility.Visible;
                        button_closeWindow.Visibility = Visibility.Collapsed;
                        button_select.Visibility = Visibility.Collapsed;

                        break;
                    }
            }
        }

        /// <summary>
        /// Called from every Loaded. Read permission on one permission id decides whether the grid
        /// or the "information unavailable" panel is shown. Write permission on the same id
        /// controls add, change and delete.
        /// </summary>
        private void CheckPermissions()
        {
            if (GlobalFunctionsWPFControls.CheckPermission("32979A29-2887-4FF5-B568-3876967F1730", "GENERIC_READ"))
            {
                //Data Grid and Edit and Add and Delete
                Grid_IncidentCall.Visibility = Visibility.Visible;
                button_change.Visibility = Visibility.Visible;
                button_add.Visibility = Visibility.Visible;
                button_delete.Visibility = Visibility.Visible;
                // Hidden rather than Collapsed, so the panel is invisible but still takes its
                // layout space.
                Grid_InformationUnavailableForIncidentCall.Visibility = Visibility.Hidden;

                // Only this write check can collapse change after the read branch has shown it.
                // The add and delete checks below repeat the same test.
                if (GlobalFunctionsWPFControls.CheckPermission("32979A29-2887-4FF5-B568-3876967F1730", "GENERIC_WRITE"))
                {
                    //Edit
                    button_change.Visibility = Visibility.Visible;
                }
                else
                {
                    button_change.Visibility = Visibility.Collapsed;
                }

                if (GlobalFunctionsWPFControls.CheckPermission("32979A29-2887-4FF5-B568-3876967F1730", "GENERIC_WRITE"))
                {
                    //Add
                    button_add.Visibility = Visibility.Visible;
                }
                else
                {
                    button_add.Visibility = Visibility.Collapsed;
                }

                if (GlobalFunctionsWPFControls.CheckPermission("32979A29-2887-4FF5-B568-3876967F1730", "GENERIC_WRITE"))
                {
                    //Delete
                    button_delete.Visibility = Visibility.Visible;
                }
                else
                {
                    button_delete.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // Without read permission the grid and all editing buttons are collapsed, and only
                // the unavailable panel remains.
                Grid_IncidentCall.Visibility = Visibility.Collapsed;
                button_change.Visibility = Visibility.Collapsed;
                button_add.Visibility = Visibility.Collapsed;
                button_delete.Visibility = Visibility.Collapsed;
                Grid_InformationUnavailableForIncidentCall.Visibility = Visibility.Visible;
            }
        }

        //****************************************************************************************
        #region Interactivity
        //****************************************************************************************
        //The buttons 

        private void Button_add_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentCall, EManageIncidentCallActionId.CreateNew);
        }

        private void Button_change_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentCall, EManageIncidentCallActionId.Edit);
        }

        private void Button_delete_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentCall, EManageIncidentCallActionId.Delete);
        }

        private void Button_closeWindow_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentCall, EManageIncidentCallActionId.CloseWindow);
        }

        private void Button_select_Click(object sender, RoutedEventArgs e)
        {
            // Single select returns the current item and no list.
            if (DialogPurpose == EListDialogPurpose.Select)
            {
                NotifyUserActionExecuted(sender, CurrentSelectedIncidentCall, EManageIncidentCallActionId.SingleSelect);
                return;
            }

            //In this case no one was selected, we need to return all items selected instead so we retrieve the selected ones from the list.
            List<DtoIncidentCall> selectedItems = null;
            if (IncidentCallObservableList != null)
            {
                // Reads the collection rather than the view, so checked items that the search
                // filter hides are still returned.
                selectedItems = IncidentCallObservableList.Where(o => o.UIIsSelected).ToList();
            }

            // Uses the same SingleSelect id as single select. The list of checked items, which may
            // be empty, is what tells the host the result came from multi-select.
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentCall, EManageIncidentCallActionId.SingleSelect, selectedItems);

        }

        //****************************************************************************************
        #endregion Interactivity
        //****************************************************************************************
    }
}
