/*
 * Shows an Id-sorted, searchable list of incident sequences loaded through the DAL, and turns
 * button clicks into UserActionExecuted events for a host to handle. The constructor loads the
 * list into an ObservableCollection and builds a default collection view whose filter matches the
 * search text against CameraTitle. Reloads refill that same collection, so the view stays attached
 * to it. DialogPurpose drives UpdateUI, which chooses between the manage panel and the
 * select/close pair; CheckPermissions then sets visibility by read and write permission, on Loaded
 * and on each selection change. The remove-item and clear-draft buttons delete through the DAL
 * before raising their events.
 */
namespace VideoOS.IM.Plugin.WPFControls.SmartClient.IncidentSequence;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Common.Dto.DtoRequestObjectModels.Paging;
using Common.Dto.DtoResponseObjectModels.IncidentSequence;
using Common.GlobalDefinitions.Enums.Filtering;
using Common.Service.Abstractions;
using Common.Service.Interfaces.IncidentSequence;
using CommonCode;
using Common.Dto.DtoModels.Implementations.IncidentSequence;
using Common.GlobalDefinitions.GeneralForms;
using Common.GlobalDefinitions.ResourceDictionaryStrings;
using Localization.Resources;

/// <summary>
/// Interaction logic for ManageIncidentSequence.
/// </summary>
public partial class ManageIncidentSequence : UserControl, INotifyPropertyChanged
{
    private DtoIncidentSequence _currentSelectedIncidentSequence;
    private string _searchTextValue;

    /// <summary>
    /// Starts at the same value the constructor passes to SetPurpose, so that first call does not
    /// change the property and does not trigger the setter's UpdateUI.
    /// </summary>
    private EListDialogPurpose _dialogPurpose = EListDialogPurpose.FormOverview_Manage;
    private bool _showSelectColumn = false;

    /// <summary>
    /// May be null when the selector delegate is unset or returns null; every DAL call goes through
    /// null-conditional chains. ReloadIncidentSequence reassigns it on every call.
    /// </summary>
    public ADtoDAL dtoDAL { get; set; }

    public ObservableCollection<DtoIncidentSequence> IncidentSequenceObservableList { get; set; }

    public ICollectionView IncidentSequenceView { get; set; }

    public DtoIncidentSequence CurrentSelectedIncidentSequence
    {
        get => _currentSelectedIncidentSequence;
        set
        {
            // An unchanged value returns early, so re-selecting the same item does not rerun
            // UpdateUI or the permission checks. Those run in that order, so CheckPermissions
            // decides the final visibility of the buttons that UpdateUI collapses.
            if (_currentSelectedIncidentSequence == value)
            {
                return;
            }

            _currentSelectedIncidentSequence = value;

            UpdateUI();
            CheckPermissions();
            NotifyPropertyChanged();
        }
    }

    public string searchTextValue
    {
        get => _searchTextValue;
        set
        {
            if (_searchTextValue == value)
            {
                return;
            }

            _searchTextValue = value;

            NotifyPropertyChanged();

            // Refresh reruns IncidentSequenceFilter on every item; without it a new search text
            // would not change which rows the view shows.
            if (IncidentSequenceView != null)
            {
                IncidentSequenceView.Refresh();
            }
        }
    }

    public EListDialogPurpose DialogPurpose
    {
        get => _dialogPurpose;
        set
        {
            if (_dialogPurpose == value)
            {
                return;
            }

            _dialogPurpose = value;
            UpdateUI();
            NotifyPropertyChanged();
        }
    }

    public bool ShowSelectColumn
    {
        get => _showSelectColumn;
        set
        {
            if (_showSelectColumn == value)
            {
                return;
            }

            _showSelectColumn = value;
            NotifyPropertyChanged();
        }
    }

    public ManageIncidentSequence()
    {
        InitializeComponent();

        ////Common DAL
        dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();

        SetPurpose(EListDialogPurpose.FormOverview_Manage);

        var dtoPaginationRequest = GetDtoPagingRequest();

        // Init Observable Collection
        var loadedIncidentSequences = dtoDAL?.GetIncidentSequenceDAL()?.GetList(dtoPaginationRequest)?.Value?.ToList();

        // The null-conditional chain yields null when there is no DAL, no sequence DAL or no
        // response value; an empty list keeps the collection and view valid.
        if (loadedIncidentSequences == null)
        {
            loadedIncidentSequences = new List<DtoIncidentSequence>();
        }
        
        var temp = loadedIncidentSequences;

        IncidentSequenceObservableList = new ObservableCollection<DtoIncidentSequence>(temp);

        // The default view is tied to this collection instance, so later code changes the
        // collection's contents instead of replacing it.
        IncidentSequenceView = CollectionViewSource.GetDefaultView(IncidentSequenceObservableList);
        IncidentSequenceView.SortDescriptions.Clear();
        IncidentSequenceView.SortDescriptions.Add(new SortDescription(nameof(DtoIncidentSequence.Id), ListSortDirection.Ascending));

        // A filter applies only after assignment and each Refresh; sorting by Id ascending means
        // the display order ignores the order the DAL returned.
        IncidentSequenceView.Filter = IncidentSequenceFilter;

        // Loads the list a second time into the collection that the view already wraps.
        ReloadIncidentSequence();

        // XAML bindings resolve against this control's own properties, such as searchTextValue and
        // the collection view.
        DataContext = this;

        Loaded += (sender, args) =>
        {
            // Permission checks run only once the control is loaded. They can make the add, change
            // and delete buttons visible again after UpdateUI collapsed them.
            CheckPermissions();
        };
    }

    public void SetPurpose(EListDialogPurpose inPurpose)
    {
        DialogPurpose = inPurpose;

        // Both ReturnMultiple and FormOverview_Manage show the select column; ReturnSingle and
        // other purposes hide it.
        ShowSelectColumn = DialogPurpose == EListDialogPurpose.ReturnMultiple || DialogPurpose == EListDialogPurpose.FormOverview_Manage;

        // Needed because the DialogPurpose setter skips UpdateUI when the value is unchanged. In
        // the constructor, FormOverview_Manage equals the field's initial value, so this line is
        // the only UpdateUI run.
        UpdateUI();
    }

    /// <summary>
    /// Search by searchTextValue.
    /// </summary>
    private bool IncidentSequenceFilter(object item)
    {
        var defaultSearchComparationType_isAndTypeOfSearch = GlobalFunctionsWPFControls.DefaultSearchComparationType_IsAndTypeOfSearch;

        bool? matchSearchText = null;

        // An item that is not a DtoIncidentSequence, or a blank or whitespace search text, leaves
        // matchSearchText null, so the item is shown.
        if (item is DtoIncidentSequence currentDtoIncidentSequence &&
            !string.IsNullOrWhiteSpace(searchTextValue))
        {
            bool tempSearchMatchTest = defaultSearchComparationType_isAndTypeOfSearch;

            // The match is a case-insensitive substring test on CameraTitle: searching "lobby"
            // against "Main Lobby Cam" gives IndexOf 5, so it is true. A null CameraTitle gives
            // null >= 0, which is false. SearchTextCompareFunction combines this with the global
            // AND/OR default.
            tempSearchMatchTest = GlobalFunctionsWPFControls.SearchTextCompareFunction
            (
                tempSearchMatchTest,
                currentDtoIncidentSequence.CameraTitle?.IndexOf(searchTextValue, StringComparison.InvariantCultureIgnoreCase) >= 0,
                defaultSearchComparationType_isAndTypeOfSearch
            );

            matchSearchText = tempSearchMatchTest;
        }

        // Null means no filtering applied, so the item passes; otherwise the computed match
        // decides.
        return !matchSearchText.HasValue ||
            matchSearchText.Value;
    }

    public List<DtoIncidentSequence> GetAllSelectedSequences()
    {
        // Returns the single current item, not the UIIsSelected checkbox rows; null rather than an
        // empty list when nothing is selected.
        return CurrentSelectedIncidentSequence == null
            ? null
            : new List<DtoIncidentSequence>() { CurrentSelectedIncidentSequence };
    }

    public List<DtoIncidentSequence> GetAllSequences()
    {
        // Copies the underlying collection, so items hidden by the search filter are included.
        return IncidentSequenceObservableList?.ToList();
    }

    public void ReloadIncidentSequence()
    {
        // A null DAL returns before the collection is touched, so the list keeps its current
        // contents.
        dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();

        if (dtoDAL == null)
        {
            return;
        }

        var dtoPaginationRequest = GetDtoPagingRequest();

        var sequences = dtoDAL?.GetIncidentSequenceDAL()?.GetList(dtoPaginationRequest)?.Value?.ToList();

        if (IncidentSequenceObservableList == null)
        {
            IncidentSequenceObservableList = new ObservableCollection<DtoIncidentSequence>();
        }

        // Clearing and re-adding in place keeps the default view bound to the same instance. A
        // null or empty result leaves the list empty.
        IncidentSequenceObservableList.Clear();
        if (sequences != null &&
            sequences.Any())
        {
            foreach (var incidentSequence in sequences)
            {
                IncidentSequenceObservableList.Add(incidentSequence);
            }
        }
    }

    public void AddNewObjectToList(DtoIncidentSequence inNewObject)
    {
        if (inNewObject == null ||
            IncidentSequenceObservableList == null)
        {
            return;
        }

        // Contains uses the item's equality, so adding an item already present does nothing.
        if (!IncidentSequenceObservableList.Contains(inNewObject))
        {
            IncidentSequenceObservableList.Add(inNewObject);
        }
    }

    public void RemoveObjectFromList(DtoIncidentSequence inNewObject)
    {
        if (inNewObject == null ||
            IncidentSequenceObservableList == null)
        {
            return;
        }

        if (IncidentSequenceObservableList.Contains(inNewObject))
        {
            IncidentSequenceObservableList.Remove(inNewObject);
        }
    }

    public void ReplaceObjectInList(DtoIncidentSequence inNewObject, DtoIncidentSequence inOldObject)
    {
        if (IncidentSequenceObservableList == null)
        {
            return;
        }

        // Only the view's position index is saved and restored, not the item. The new object is
        // appended, and the view orders it by Id.
        int? removedObjectIndex = null;

        if (IncidentSequenceView != null)
        {
            removedObjectIndex = IncidentSequenceView.CurrentPosition;
        }

        if (IncidentSequenceObservableList.Contains(inOldObject))
        {
            IncidentSequenceObservableList.Remove(inOldObject);
        }

        if (!IncidentSequenceObservableList.Contains(inNewObject))
        {
            IncidentSequenceObservableList.Add(inNewObject);
        }

        if (IncidentSequenceView != null &&
            removedObjectIndex != null)
        {
            IncidentSequenceView.MoveCurrentToPosition(removedObjectIndex.Value);
        }
    }

    public event EventHandler<UserActionEventArguments<DtoIncidentSequence, EManageIncidentSequenceActionId>> UserActionExecuted;
    private void NotifyUserActionExecuted(object inControlSender,
        DtoIncidentSequence inSelectedObjectInstance,
        EManageIncidentSequenceActionId inActionId,
        List<DtoIncidentSequence> inMultipleSelectedObjectInstance = null)
    {
        // The control itself is the event sender; the clicked button travels inside the arguments
        // as inControlSender.
        UserActionExecuted?.Invoke(
            this,
            new UserActionEventArguments<DtoIncidentSequence, EManageIncidentSequenceActionId>(inControlSender, inSelectedObjectInstance, inActionId, inMultipleSelectedObjectInstance));
    }



    public event PropertyChangedEventHandler PropertyChanged;
    private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void UpdateUI()
    {
        // Always collapsed first. Only CheckPermissions makes these three visible again, so it
        // must run after UpdateUI.
        button_add.Visibility = Visibility.Collapsed;
        button_change.Visibility = Visibility.Collapsed;
        button_delete.Visibility = Visibility.Collapsed;

        // ReturnSingle and ReturnMultiple hide the manage panel and show close plus select,
        // labelled "Select" or "Select all". Every other purpose shows the manage panel and hides
        // both.
        switch (DialogPurpose)
        {
            case EListDialogPurpose.ReturnSingle:
                stackPanel_rightButtons.Visibility = Visibility.Collapsed;

                button_closeWindow.Visibility = Visibility.Visible;
                button_select.Visibility = Visibility.Visible;
                button_select.Content = "Select";
                break;
            case EListDialogPurpose.ReturnMultiple:
                stackPanel_rightButtons.Visibility = Visibility.Collapsed;

                button_closeWindow.Visibility = Visibility.Visible;
                button_select.Visibility = Visibility.Visible;
                button_select.Content = "Select all";
                break;
            default:
                stackPanel_rightButtons.Visibility = Visibility.Visible;

                button_closeWindow.Visibility = Visibility.Collapsed;
                button_select.Visibility = Visibility.Collapsed;
                break;
        }
    }

    private void CheckPermissions()
    {
        // Every check uses the same permission identifier. Without read permission the cameras
        // grid and the add, change and delete buttons collapse, and the unavailable-information
        // grid appears instead.
        if (GlobalFunctionsWPFControls.CheckPermission("76DE2B27-DE9C-4F46-865A-E7445D47E70E", "GENERIC_READ"))
        {
            Grid_IncidentCameras.Visibility = Visibility.Visible;

            button_change.Visibility = Visibility.Visible;
            button_add.Visibility = Visibility.Visible;
            button_delete.Visibility = Visibility.Visible;

            // Hidden rather than Collapsed, so the information grid keeps its layout space while
            // invisible.
            Grid_InformationUnavailableForIncidentCamera.Visibility = Visibility.Hidden;

            // With read permission, write permission alone decides the change,
            // add-all-to-incident, remove-item and clear-draft buttons.
            if (GlobalFunctionsWPFControls.CheckPermission("76DE2B27-DE9C-4F46-865A-E7445D47E70E", "GENERIC_WRITE"))
            {
                button_change.Visibility = Visibility.Visible;
            }
            else
            {
                button_change.Visibility = Visibility.Collapsed;
            }

            if (GlobalFunctionsWPFControls.CheckPermission("76DE2B27-DE9C-4F46-865A-E7445D47E70E", "GENERIC_WRITE"))
            {
                button_addAllToIncident.Visibility = Visibility.Visible;
            }
            else
            {
                button_addAllToIncident.Visibility = Visibility.Collapsed;
            }

            if (GlobalFunctionsWPFControls.CheckPermission("76DE2B27-DE9C-4F46-865A-E7445D47E70E", "GENERIC_WRITE"))
            {
                button_removeItem.Visibility = Visibility.Visible;
                button_clearDraftSequence.Visibility = Visibility.Visible;
            }
            else
            {
                button_removeItem.Visibility = Visibility.Collapsed;
                button_clearDraftSequence.Visibility = Visibility.Collapsed;
            }
        }
        else
        {
            Grid_IncidentCameras.Visibility = Visibility.Collapsed;

            button_change.Visibility = Visibility.Collapsed;
            button_add.Visibility = Visibility.Collapsed;
            button_delete.Visibility = Visibility.Collapsed;

            Grid_InformationUnavailableForIncidentCamera.Visibility = Visibility.Visible;
        }
    }

    //buttons
    private void Button_refresh_Click(object sender, RoutedEventArgs e)
    {
        ReloadIncidentSequence();
    }

    private void Button_add_Click(object sender, RoutedEventArgs e)
    {
        NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EManageIncidentSequenceActionId.CreateNew);
    }

    private void Button_change_Click(object sender, RoutedEventArgs e)
    {
        NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EManageIncidentSequenceActionId.Edit);
    }

    private void Button_delete_Click(object sender, RoutedEventArgs e)
    {
        NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EManageIncidentSequenceActionId.Delete);
    }

    private void Button_closeWindow_Click(object sender, RoutedEventArgs e)
    {
        NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EManageIncidentSequenceActionId.CloseWindow);
    }

    private void Button_select_Click(object sender, RoutedEventArgs e)
    {
        switch (DialogPurpose)
        {
            case EListDialogPurpose.ReturnSingle:
                NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EManageIncidentSequenceActionId.SingleSelect);
                break;
            default:
                // For multi-select, every item with UIIsSelected set is sent, including rows the
                // search filter hides. The current item is passed as well.
                List<DtoIncidentSequence> selectedIncidentSequence = null;
                if (IncidentSequenceObservableList != null)
                {
                    selectedIncidentSequence =
                    IncidentSequenceObservableList.Where(o => o.UIIsSelected)
                        .ToList();
                }

                NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EManageIncidentSequenceActionId.SingleSelect, selectedIncidentSequence);
                break;
        }
    }

    private void Button_saveAllAsNew_Click(object sender, RoutedEventArgs e)
    {
        NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EManageIncidentSequenceActionId.ViewDraftSequence_SaveAllAsNew);
    }

    private void Button_addAllToIncident_Click(object sender, RoutedEventArgs e)
    {
        NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EManageIncidentSequenceActionId.ViewDraftSequence_AddAllToIncident);
    }

    private void Button_selectiveSave_Click(object sender, RoutedEventArgs e)
    {
        NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EManageIncidentSequenceActionId.ViewDraftSequence_SelectiveSave);
    }

    private void Button_removeItem_Click(object sender, RoutedEventArgs e)
    {
        if (CurrentSelectedIncidentSequence != null)
        {
            // The server delete happens before the local list changes; a missing DAL gives a null
            // response and takes the error branch.
            var deleteResponse = dtoDAL?.GetIncidentSequenceDAL()?.Delete(CurrentSelectedIncidentSequence.Id);

            // Failure covers a null response, Success false, a null Value, or a Value whose Id is
            // negative; only then is the error shown and the list left unchanged.
            if (deleteResponse == null ||
                deleteResponse.Success == false ||
                deleteResponse.Value == null ||
                deleteResponse.Value?.Id < 0)
            {
                // Uses the response message when present, otherwise the generic cannot-perform
                // text; the caption may be null.
                GlobalFunctionsWPFControls.ShowErrorMessage($"{deleteResponse?.Message ?? Strings.CannotPerformThisAction}", deleteResponse?.Caption);
            }
            else
            {
                IncidentSequenceObservableList.Remove(CurrentSelectedIncidentSequence);
            }
        }

        // Raised whether the delete succeeded, failed or was skipped for lack of a selection, so
        // handlers must check the list themselves.
        NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EManageIncidentSequenceActionId.ViewDraftSequence_RemoveItem);
    }

    private void Button_clearDraftSequence_Click(object sender, RoutedEventArgs e)
    {
        if (IncidentSequenceObservableList != null &&
            IncidentSequenceObservableList.Any())
        {
            var failOnDelete = false;

            var incidentSequenceListThatWasRemovedSuccessfully = new List<DtoIncidentSequence>();

            DtoIncidentSequenceResponse lastResponseWhichWasInFail = null;

            // Deletes every item, including ones hidden by the search filter. Successes are
            // collected rather than removed here, because changing an ObservableCollection while
            // enumerating it throws.
            foreach (var incidentSequence in IncidentSequenceObservableList)
            {
                var response = dtoDAL?.GetIncidentSequenceDAL()?.Delete(incidentSequence.Id);

                // success or not success based on result
                if (response?.Success == true)
                {
                    incidentSequenceListThatWasRemovedSuccessfully.Add(incidentSequence);
                }
                else
                {
                    // Only the last failing response is kept. With three items where the second
                    // fails, two are removed, one stays, and that failure's message is shown.
                    failOnDelete = true;
                    lastResponseWhichWasInFail = response;
                }
            }

            if (failOnDelete)
            {
                // A null message, or one equal to the generic cannot-perform text, is replaced by
                // the more specific cannot-remove-all text.
                GlobalFunctionsWPFControls.ShowErrorMessage($"{(lastResponseWhichWasInFail?.Message == null || string.Equals(lastResponseWhichWasInFail.Message, Strings.CannotPerformThisAction) ? Strings.CannotRemoveAllSequences : lastResponseWhichWasInFail.Message)}", lastResponseWhichWasInFail?.Caption);
            }

            // Runs after the loop and the error message, so partial success still removes the
            // deleted items from the list.
            if (incidentSequenceListThatWasRemovedSuccessfully.Any())
            {
                foreach (var incidentSequence in incidentSequenceListThatWasRemovedSuccessfully)
                {
                    IncidentSequenceObservableList.Remove(incidentSequence);
                }
            }
        }

        // Raised even when the list was empty or some deletes failed.
        NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EManageIncidentSequenceActionId.ViewDraftSequence_ClearDraftSequence);
    }

    /// <summary>
    /// Builds a new request on each call. Filters and FiltersType share the IncidentId key, so the
    /// server pairs the eq operator with that filter's value.
    /// </summary>
    private DtoPaging GetDtoPagingRequest()
    {
        //Server side filters
        var dtoPagingRequest = new DtoPaging()
        {
            Filters = new Dictionary<string, string>
            {
                {
                    nameof(DtoIncidentSequence.IncidentId), ""
                },
            },
            FiltersType = new Dictionary<string, string>()
            {
                {
                    nameof(DtoIncidentSequence.IncidentId), EFilterTypes.eq.ToString()
                },
            }
        };

        return dtoPagingRequest;
    }
}
