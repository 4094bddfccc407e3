using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.Interfaces.IncidentComment;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentComment;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Plugin.WPFControls.CommonCode;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentComment
{
    public partial class ManageIncidentComment : System.Windows.Controls.UserControl
    {
        DtoIncidentComment _currentSelectedIncidentComment;
        string _searchTextValues = null;
        EListDialogPurpose _dialogPurpose;
        bool _showSelectColumn = false;

        /// <summary>
        /// DataAccessLayer object
        /// </summary>
        public ADtoDAL dtoDAL { get; set; }

        /// <summary>
        /// Full list for the ItemsSource
        /// </summary>
        public ObservableCollection<DtoIncidentComment> IncidentCommentObservableList { get; set; }

        /// <summary>
        /// CollectionView for adding a filter
        /// </summary>
        public ICollectionView IncidentCommentView { get; set; }

        /// <summary>
        /// Currently selected DtoIncidentComment tob object
        /// </summary>
        public VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment.DtoIncidentComment CurrentSelectedIncidentComment
        {
            get { return _currentSelectedIncidentComment; }
            set
            {
                if (_currentSelectedIncidentComment != value)
                {
                    _currentSelectedIncidentComment = value;
                    UpdateUI();
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Bound to SearchTextValues property
        /// </summary>
        public string searchTextValues
        {
            get { return _searchTextValues; }
            set
            {
                if (_searchTextValues != value)
                {
                    _searchTextValues = value;
                    NotifyPropertyChanged();

                    //Update Collectionview for filtering when the searchTextValues are changed
                    IncidentCommentView?.Refresh();
                }
            }
        }

        /// <summary>
        /// If called from a standalone dialog, the purpose can be set to {Add, Edit, or Delete} to set the UI accordingly
        /// </summary>
        public EListDialogPurpose DialogPurpose
        {
            get { return _dialogPurpose; }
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

        /// <summary>
        /// Should the UI enable user to select objects in the dataGrid?
        /// </summary>
        public bool ShowSelectColumn
        {
            get { return _showSelectColumn; }
            set
            {
                if (_showSelectColumn != value)
                {
                    _showSelectColumn = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ManageIncidentComment()
        {
            // InitializeComponent first, because SetPurpose reaches UpdateUI, which sets button
            // visibility. If no DAL selector is registered, dtoDAL stays null and the list stays
            // empty.
            InitializeComponent();
            dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();

            // Runs before the collection and view exist, so UpdateUI must not depend on them.
            SetPurpose(EListDialogPurpose.Browse);

            List<DtoIncidentComment> dtoIncidentCommentList;
            // A null at any step of the chain yields null, which is replaced by an empty list.
            dtoIncidentCommentList = dtoDAL?.GetIncidentCommentDAL()?.GetList()?.Value?.ToList();
            if (dtoIncidentCommentList == null)
            {
                dtoIncidentCommentList = new List<DtoIncidentComment>();
            }

            List<DtoIncidentComment> testList = dtoIncidentCommentList as List<DtoIncidentComment>;

            //Setup Observablecollection
            IncidentCommentObservableList = new ObservableCollection<DtoIncidentComment>(testList);

            //Setup collectionview
            IncidentCommentView = System.Windows.Data.CollectionViewSource.GetDefaultView(IncidentCommentObservableList);
            // The default view is shared by every binding to this collection, so its sort and
            // filter apply to all of them.
            IncidentCommentView.SortDescriptions.Clear();
            IncidentCommentView.SortDescriptions.Add(new SortDescription("Id", ListSortDirection.Ascending));
            // The filter is attached before DataContext is set, so the first bound display is
            // already filtered.
            IncidentCommentView.Filter = IncidentImageFilter;

            //Initialize data
            ReloadIncidentImage();

            //Set datacontext to this for bindings
            DataContext = this;

            //Check permissions
            this.Loaded += (sender, args) =>
            {
                // Runs on each Loaded, after the constructor's UpdateUI, so in Browse mode the
                // permission result decides the final visibility of Add, Change and Delete.
                CheckPermissions();
            };

        }

        /// <summary>
        /// Called from standalone dialog.
        /// </summary>
        public void SetPurpose(EListDialogPurpose inPurpose)
        {
            DialogPurpose = inPurpose;
            // The checkbox column is shown only for MultiSelect. Its XAML binding reaches this
            // property through dummyElement's DataContext, because DataGrid columns are not in the
            // visual tree.
            ShowSelectColumn = (DialogPurpose == EListDialogPurpose.MultiSelect);
            // Called explicitly because the DialogPurpose setter skips UpdateUI when the value is
            // unchanged.
            UpdateUI();
        }

        #region Filtering

        /// <summary>
        /// Logic for filtering list in the ui
        /// </summary>
        /// <param name="inItem"></param>
        /// <returns></returns>
        private bool IncidentImageFilter(object inItem)
        {
            // AND or OR combination comes from a global setting shared by the list screens.
            var useAndTypeOfSearch = GlobalFunctionsWPFControls.DefaultSearchComparationType_IsAndTypeOfSearch;
            // Stays null, and the item is shown, when the item is not a comment or the search text
            // is blank.
            bool? isMatching = null;

            DtoIncidentComment dtoIncidentComment = inItem as DtoIncidentComment;

            // if the input is NOT NULL or EMPTY
            if (dtoIncidentComment != null && (!string.IsNullOrWhiteSpace(searchTextValues)))
            {
                //Set match value for AND
                if (useAndTypeOfSearch)
                {
                    // Neutral start value: true for AND, false for OR, so the first field
                    // comparison decides alone.
                    isMatching = true;
                }
                else
                {
                    isMatching = false;
                }

                // Case-insensitive substring match. For example, "door" matches the user
                // "DoorGuard".
                isMatching = GlobalFunctionsWPFControls.SearchTextCompareFunction(isMatching.Value, dtoIncidentComment.User.IndexOf(searchTextValues, StringComparison.InvariantCultureIgnoreCase) >= 0, useAndTypeOfSearch);
                // If Comment is null, the lifted comparison null >= 0 is false, which counts as no
                // match.
                isMatching = GlobalFunctionsWPFControls.SearchTextCompareFunction(isMatching.Value, dtoIncidentComment.Comment?.IndexOf(searchTextValues, StringComparison.InvariantCultureIgnoreCase) >= 0, useAndTypeOfSearch);

            }

            return isMatching == null ? true : (bool)isMatching;
        }

        #endregion Filtering

        /// <summary>
        /// Reads IncidentComments from dtoDAL
        /// </summary>
        public void ReloadIncidentImage()
        {
            // Fetches a fresh copy from the DAL each time, so the constructor queries it twice.
            List<DtoIncidentComment> tempincidentImageList = dtoDAL?.GetIncidentCommentDAL()?.GetList()?.Value?.ToList();

            if (IncidentCommentObservableList == null)
            {
                IncidentCommentObservableList = new ObservableCollection<DtoIncidentComment>();
            }

            // Cleared and refilled in place, not replaced, so the default view and bindings
            // created in the constructor keep tracking this same instance. If the DAL returns
            // nothing, the list ends up empty.
            IncidentCommentObservableList.Clear();

            if (tempincidentImageList != null && tempincidentImageList.Any())
            {
                foreach (DtoIncidentComment dtoobject in tempincidentImageList)
                {
                    IncidentCommentObservableList.Add(dtoobject);
                }
            }
        }

        /// <summary>
        /// Add new object to the observable list, so the UI is updated
        /// </summary>
        /// <param name="inNewObject"></param>
        public void AddNewObjectToList(DtoIncidentComment inNewObject)
        {
            if (inNewObject != null && IncidentCommentObservableList != null)
            {
                // Contains uses the item's equality, so an object already listed is not added
                // twice.
                if (!(IncidentCommentObservableList.Contains(inNewObject)))
                {
                    IncidentCommentObservableList.Add(inNewObject);
                }
            }
        }

        /// <summary>
        /// Remove object from the observable list, so the UI is updated
        /// </summary>
        /// <param name="inNewObject"></param>
        public void RemoveObjectFromList(DtoIncidentComment inNewObject)
        {
            if (inNewObject != null && IncidentCommentObservableList != null)
            {
                if ((IncidentCommentObservableList.Contains(inNewObject)))
                {
                    IncidentCommentObservableList.Remove(inNewObject);
                }
            }
        }

        /// <summary>
        /// Replace 
        /// </summary>
        /// <param name="inNewObject"></param>
        /// <param name="inOldObject"></param>
        public void ReplaceObjectInList(DtoIncidentComment inNewObject,
                                                DtoIncidentComment inOldObject)
        {
            if (IncidentCommentObservableList != null)
            {
                int? currentItem = null;
                if (IncidentCommentView != null)
                {
                    // Saves the current index, because removing and adding below shifts positions
                    // and can move the current item.
                    currentItem = IncidentCommentView.CurrentPosition;
                }
                // If the old object is not listed, this is effectively an add.
                if (IncidentCommentObservableList.Contains(inOldObject))
                {
                    IncidentCommentObservableList.Remove(inOldObject);
                }
                // If the new object is already present, only the removal takes effect.
                if (!(IncidentCommentObservableList.Contains(inNewObject)))
                {
                    IncidentCommentObservableList.Add(inNewObject);
                }

                if (IncidentCommentView != null && currentItem != null)
                {
                    // Restores by index, not by object. The same row position becomes current even
                    // though the sort by Id may have placed the new object elsewhere.
                    IncidentCommentView.MoveCurrentToPosition(currentItem.Value);
                }
            }
        }

        #region UserActionExecuted

        /// <summary>
        /// Allow external handler to capture when the user clicks cancel or ok button
        /// </summary>
        public event EventHandler<UserActionEventArguments<DtoIncidentComment, EManageIncidentCommentActionId>> UserActionExecuted;

        /// <summary>
        /// Send objects to external subscribers
        /// </summary>
        private void NotifyUserActionExecuted(object inControlSender,
                                              DtoIncidentComment inSelectedObjectInstance,
                                              EManageIncidentCommentActionId inActionId,
                                              List<DtoIncidentComment> inMultipleSelectedObjectInstance = null)
        {
            // The list argument is null except for the MultiSelect select path.
            UserActionExecuted?.Invoke(this, new UserActionEventArguments<DtoIncidentComment, EManageIncidentCommentActionId>(inControlSender,
                                                                                                   inSelectedObjectInstance,
                                                                                                   inActionId,
                                                                                                   inMultipleSelectedObjectInstance));
        }

        #endregion UserActionExecuted

        #region NotifyPropertyChanged
        /// <summary>
        /// PropertyChanged event declaration on which controls can register to get changes to "the bound property value"
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// NotifyPropertyChanged is called when property values are changing.
        /// Bound controls can then fetch the values from the object in the GUI controls
        /// </summary>
        /// <param name="propertyName"></param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion


        /// <summary>
        /// Update UI controls and behavior based on the {purpose} for which this dialog is called
        /// </summary>
        private void UpdateUI()
        {
            //Update UI based on the {purpose} of this dialog
            if (DialogPurpose == EListDialogPurpose.SingleSelect)
            {
                // Select modes show only Close and Select. Hidden keeps the buttons' space in the
                // row.
                button_add.Visibility = Visibility.Hidden;
                button_change.Visibility = Visibility.Hidden;
                button_delete.Visibility = Visibility.Hidden;
                button_closeWindow.Visibility = Visibility.Visible;
                button_select.Visibility = Visibility.Visible;
                button_select.Content = "Select";
            }
            else if (DialogPurpose == EListDialogPurpose.MultiSelect)
            {
                button_add.Visibility = Visibility.Hidden;
                button_change.Visibility = Visibility.Hidden;
                button_delete.Visibility = Visibility.Hidden;
                button_closeWindow.Visibility = Visibility.Visible;
                button_select.Visibility = Visibility.Visible;
                button_select.Content = "Select all";
            }
            else //default Browsing
            {
                // Browse mode. CheckPermissions may hide Add, Change and Delete again on Loaded.
                button_add.Visibility = Visibility.Visible;
                button_change.Visibility = Visibility.Visible;
                button_delete.Visibility = Visibility.Visible;
                button_closeWindow.Visibility = Visibility.Hidden;
                button_select.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Check Management Client permissions
        /// </summary>
        private void CheckPermissions()
        {

            // Read access is required to see the list at all. Every check below uses the same
            // permission id.
            if (GlobalFunctionsWPFControls.CheckPermission("567A4819-A38C-4E17-A982-45C780485C13", "GENERIC_READ"))
            {
                //Show panel for data
                Grid_IncidentComments.Visibility = Visibility.Visible;

                // Shown first, then each one is hidden again if write access is missing.
                button_change.Visibility = Visibility.Visible;
                button_add.Visibility = Visibility.Visible;
                button_delete.Visibility = Visibility.Visible;

                Grid_InformationUnavailableForIncidentComments.Visibility = Visibility.Collapsed;

                //Add/Edit/Delete
                if (GlobalFunctionsWPFControls.CheckPermission("567A4819-A38C-4E17-A982-45C780485C13", "GENERIC_WRITE"))
                {
                    button_change.Visibility = Visibility.Visible;
                }
                else
                {
                    button_change.Visibility = Visibility.Hidden;
                }

                if (GlobalFunctionsWPFControls.CheckPermission("567A4819-A38C-4E17-A982-45C780485C13", "GENERIC_WRITE"))
                {
                    button_add.Visibility = Visibility.Visible;
                }
                else
                {
                    button_add.Visibility = Visibility.Hidden;
                }

                if (GlobalFunctionsWPFControls.CheckPermission("567A4819-A38C-4E17-A982-45C780485C13", "GENERIC_WRITE"))
                {
                    button_delete.Visibility = Visibility.Visible;
                }
                else
                {
                    button_delete.Visibility = Visibility.Hidden;
                }

                if (DialogPurpose == EListDialogPurpose.SingleSelect || DialogPurpose == EListDialogPurpose.MultiSelect)
                {
                    button_change.Visibility = Visibility.Hidden;
                    button_add.Visibility = Visibility.Hidden;
                    button_delete.Visibility = Visibility.Hidden;
                }

            }
            else
            {
                // The information panel takes the same grid row in place of the list.
                Grid_IncidentComments.Visibility = Visibility.Hidden;

                button_change.Visibility = Visibility.Hidden;
                button_add.Visibility = Visibility.Hidden;
                button_delete.Visibility = Visibility.Hidden;

                Grid_InformationUnavailableForIncidentComments.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Create new DtoIncidentComment object
        /// </summary>
        private void Button_add_Click(object sender, RoutedEventArgs e)
        {
            // Passes the current selection even though a new comment is requested. It may be null.
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EManageIncidentCommentActionId.CreateNew);
        }

        /// <summary>
        /// Change the selected DtoIncidentComment object
        /// </summary>
        private void Button_change_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EManageIncidentCommentActionId.Edit);
        }

        /// <summary>
        /// Delete the selected DtoIncidentComment object
        /// </summary>
        private void Button_delete_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EManageIncidentCommentActionId.Delete);
        }

        /// <summary>
        /// User clicks the Close button in Select dialog
        /// </summary>
        private void Button_closeWindow_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EManageIncidentCommentActionId.CloseWindow);
        }

        /// <summary>
        /// User clicks the Select button in Select dialog
        /// </summary>
        private void Button_select_Click(object sender, RoutedEventArgs e)
        {
            // Every purpose other than SingleSelect takes the list path, including Browse, where
            // this button is hidden.
            if (DialogPurpose == EListDialogPurpose.SingleSelect)
            {
                NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EManageIncidentCommentActionId.SingleSelect);
            }
            else
            {
                List<DtoIncidentComment> selectedObjectsList = null;

                if (IncidentCommentObservableList != null)
                {
                    // Uses the full collection, not the view, so ticked rows hidden by the search
                    // filter are still included. For example, three ticked rows with one filtered
                    // out still gives three.
                    selectedObjectsList = IncidentCommentObservableList.Where(o => o.UIIsSelected).ToList();
                }

                // Both paths report the SingleSelect action id. Only the list argument
                // distinguishes a multiple selection.
                NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EManageIncidentCommentActionId.SingleSelect, selectedObjectsList);
            }
        }
    }
}
