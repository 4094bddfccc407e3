/*
 * Shows one incident's details in a WPF user control that binds to itself, and keeps four related
 * lists for that incident: comments, video sequences, calls and activity logs. Assigning
 * CurrentSelectedIncident rebuilds each list from the DAL, filtered by the incident's Id, and then
 * writes an "incident opened" activity log entry. Each list is wrapped in a sorted and optionally
 * filtered ICollectionView, and the search-text properties refresh those views. Button handlers
 * first raise UserActionExecuted and then open detail dialogs, call Create, Update or Delete on
 * the DAL, and reload the affected list. Save pushes the incident, plus re-ordered sequences when
 * a move happened, and permission checks on Loaded show or hide grids and buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentActivityLog;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.GlobalDefinitions.Configuration;
using VideoOS.IM.Common.GlobalDefinitions.Enums.Filtering;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Common.GlobalDefinitions.Localization;
using VideoOS.IM.Common.GlobalDefinitions.Telemetry;
using VideoOS.IM.Common.GlobalDefinitions.UserAccessManagement;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.Common;
using VideoOS.IM.Common.Service.Interfaces.Incident;
using VideoOS.IM.Common.Service.Interfaces.IncidentActivityLog;
using VideoOS.IM.Common.Service.Interfaces.IncidentCall;
using VideoOS.IM.Common.Service.Interfaces.IncidentComment;
using VideoOS.IM.Common.Service.Interfaces.IncidentSequence;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.CommonControls;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentCall;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentComment;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentMainWindow;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentSequence;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf.MediaPlayer;
using VideoOS.IM.Plugin.WPFControls.SmartClient.MoodboardViewer;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient
{
    /// <summary>
    /// Interaction logic for IncidentDetails_WPFControl.xaml
    /// </summary>
    public partial class IncidentDetails_WPFControl : UserControl, INotifyPropertyChanged
    {
        #region ViewProperties
        /// <summary>
        /// Backing field for IncidentActivityLogView; each reload replaces it with the default view
        /// of a newly built collection.
        /// </summary>
        private System.ComponentModel.ICollectionView _incidentActivityLogView;
        private VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentActivityLog.DtoIncidentActivityLog _currentSelectedIncidentActivityLog;
        /// <summary>
        /// Search text for activity log descriptions; null or empty leaves every description
        /// passing the text test.
        /// </summary>
        private string _searchDescriptionIncidentActivityLog;

        /// <summary>
        /// Backing field for the call row selected in the calls list; the calls view/edit handler
        /// copies and edits it.
        /// </summary>
        private VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall.DtoIncidentCall _CurrentSelectedIncidentCall;
        private string _searchNotesIncidentCall;

        private VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence.DtoIncidentSequence _currentSelectedIncidentSequence;

        /// <summary>
        /// Backing field for the selected comment; the comment view/edit and delete handlers act on
        /// it.
        /// </summary>
        private VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment.DtoIncidentComment _CurrentSelectedIncidentComment;
        /// <summary>
        /// Search text matched against the comment's User field, not its body.
        /// </summary>
        private string _searchUserIncidentComment;

        /// <summary>
        /// Set to true by the camera move buttons; SaveIncident reads it to decide whether sequence
        /// order numbers must also be written back.
        /// </summary>
        private bool _cameraReorderExecuted = false;
        #endregion

        #region IncidentActivityLog
        /// <summary>
        /// Auto-property that ReloadIncidentActivityLog replaces with a new collection on every
        /// reload, so the list object seen earlier is not the one shown afterwards.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<DtoIncidentActivityLog> IncidentActivityLogObservableList
        {
            get; set;
        }
        /// <summary>
        /// Unlike the call, sequence and comment view properties, this one raises PropertyChanged,
        /// so a binding to it follows the new view that each reload creates.
        /// </summary>
        public System.ComponentModel.ICollectionView IncidentActivityLogView
        {
            get { return _incidentActivityLogView; }
            set
            {
                if (_incidentActivityLogView != value)
                {
                    _incidentActivityLogView = value;
                    NotifyPropertyChanged("IncidentActivityLogView");
                }
            }
        }
        public VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentActivityLog.DtoIncidentActivityLog CurrentSelectedIncidentActivityLog
        {
            get { return _currentSelectedIncidentActivityLog; }
            set
            {
                if (_currentSelectedIncidentActivityLog != value)
                {
                    _currentSelectedIncidentActivityLog = value;
                    NotifyPropertyChanged("CurrentSelectedIncidentActivityLog");
                }
            }
        }
        /// <summary>
        /// Setting a new value re-runs IncidentActivityLogFilter over every row through Refresh;
        /// the null check covers the time before any incident has been loaded.
        /// </summary>
        public string searchDescriptionIncidentActivityLog
        {
            get { return _searchDescriptionIncidentActivityLog; }
            set
            {
                if (_searchDescriptionIncidentActivityLog != value)
                {
                    _searchDescriptionIncidentActivityLog = value;
                    NotifyPropertyChanged("searchDescriptionIncidentActivityLog");
                    if (IncidentActivityLogView != null)
                        IncidentActivityLogView.Refresh();
                }
            }
        }
        /// <summary>
        /// Thin wrapper that the constructor, the incident setter and the activity-log tab
        /// selection all call to rebuild the activity log list.
        /// </summary>
        public void IncidentDetails_WPFControl_IncidentActivityLogInitialization()
        {
            ReloadIncidentActivityLog();
        }
        /// <summary>
        /// View filter for activity logs: a row is shown only if it matches the description search
        /// and its SystemString carries the {for-operators} marker, so both conditions must hold.
        /// </summary>
        private bool IncidentActivityLogFilter(object item)
        {
            bool passedTextSearch = true;

            var obj = item as DtoIncidentActivityLog;
            // A null description or null search text skips the text test, so such rows stay
            // eligible and depend only on the marker check below.
            if (obj != null && obj.Description != null && searchDescriptionIncidentActivityLog != null)
            {
                // Case-insensitive substring match. Example: search "OPEN" against "Incident
                // opened" gives IndexOf 9, which is >= 0, so it passes; an empty search string
                // gives IndexOf 0, so every row passes.
                passedTextSearch = obj.Description.IndexOf(searchDescriptionIncidentActivityLog, StringComparison.InvariantCultureIgnoreCase) >= 0;
            }

            // hide activity logs that are not marked for operators
            if (obj != null && (string.IsNullOrWhiteSpace(obj.SystemString) || !obj.SystemString.Contains("{for-operators}")))
            {
                return false;
            }

            // Items that are not DtoIncidentActivityLog skip both checks and are kept, because
            // passedTextSearch starts as true.
            return passedTextSearch;
        }
        /// <summary>
        /// Fetches the selected incident's activity logs and rebuilds the collection and its
        /// default view; it does nothing when no incident is selected or no DAL can be obtained,
        /// which leaves the previous list in place.
        /// </summary>
        public void ReloadIncidentActivityLog()
        {
            if (CurrentSelectedIncident != null)
            {
                // Overwrites the shared dtoDAL property, so later button handlers use whichever
                // DAL instance the most recent reload obtained.
                dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                if (dtoDAL != null)
                {
                    // Server-side filter: IncidentId equal to the selected incident's Id as a
                    // string, with the "eq" filter type given under the same key.
                    var dtoPaging = new VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging.DtoPaging()
                    {
                        Filters = new Dictionary<string, string>()
                        {
                            { "IncidentId", CurrentSelectedIncident?.Id.ToString() }
                        },
                        FiltersType = new Dictionary<string, string>()
                        {
                            { "IncidentId", EFilterTypes.eq.ToString() }
                        }
                    };
                    // A null at any step (DAL, list DAL, result or Value) falls back to an empty
                    // list below, so the view is still rebuilt and shows nothing instead of stale
                    // rows.
                    var tmpList = dtoDAL?.GetIncidentActivityLogDAL()?.GetList(dtoPaging)?.Value?.ToList();
                    if (tmpList is null)
                    {
                        tmpList = new List<DtoIncidentActivityLog>();    
                    }
                    // A new collection is built on every reload instead of clearing the old one,
                    // so each call yields a fresh default view.
                    IncidentActivityLogObservableList = new System.Collections.ObjectModel.ObservableCollection<DtoIncidentActivityLog>(tmpList);

                    // GetDefaultView returns the one shared view for this collection, so any other
                    // control bound to the same collection sees the same sort and filter.
                    IncidentActivityLogView = System.Windows.Data.CollectionViewSource.GetDefaultView(IncidentActivityLogObservableList);
                    IncidentActivityLogView.SortDescriptions.Clear();
                    // Ascending Id gives insertion order when Ids grow with each record.
                    IncidentActivityLogView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
                    // Assigning Filter makes the view re-evaluate IncidentActivityLogFilter for
                    // every row at once, so no separate Refresh is needed here.
                    IncidentActivityLogView.Filter = IncidentActivityLogFilter;
                }
            }
        }
        #endregion

        #region IncidentCall
        /// <summary>
        /// Kept as the same collection instance across reloads once it exists; ReloadIncidentCall
        /// clears it and refills it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<DtoIncidentCall> IncidentCallObservableList { get; set; }
        /// <summary>
        /// Auto-property: assigning a new view raises no PropertyChanged.
        /// </summary>
        public System.ComponentModel.ICollectionView IncidentCallView { get; set; }
        public VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentCall.DtoIncidentCall CurrentSelectedIncidentCall
        {
            get { return _CurrentSelectedIncidentCall; }
            set
            {
                if (_CurrentSelectedIncidentCall != value)
                {
                    _CurrentSelectedIncidentCall = value;
                    NotifyPropertyChanged("CurrentSelectedIncidentCall");
                }
            }
        }
        /// <summary>
        /// Refreshing the call view re-runs IncidentCallFilter against the new notes text.
        /// </summary>
        public string searchNotesIncidentCall
        {
            get { return _searchNotesIncidentCall; }
            set
            {
                if (_searchNotesIncidentCall != value)
                {
                    _searchNotesIncidentCall = value;
                    NotifyPropertyChanged("searchNotesIncidentCall");
                    if (IncidentCallView != null)
                        IncidentCallView.Refresh();
                }
            }
        }
        public void IncidentDetails_WPFControl_IncidentCallInitialization()
        {
            ReloadIncidentCall();
        }
        /// <summary>
        /// Keeps a call when its Notes contain the search text, ignoring case; a null Notes value
        /// or null search text keeps the row, and so does any item that is not a DtoIncidentCall.
        /// </summary>
        private bool IncidentCallFilter(object item)
        {
            bool passedTextSearch = true;

            var obj = item as DtoIncidentCall;
            if (obj?.Notes != null && searchNotesIncidentCall != null)
            {
                passedTextSearch = obj.Notes.IndexOf(searchNotesIncidentCall, StringComparison.InvariantCultureIgnoreCase) >= 0;
            }

            return passedTextSearch;
        }
        /// <summary>
        /// Reloads the calls for the selected incident with the same Id filter as the other lists,
        /// then sorts the default view by Id and attaches the notes filter.
        /// </summary>
        public void ReloadIncidentCall()
        {
            if (CurrentSelectedIncident != null)
            {
                dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                if (dtoDAL != null)
                {
                    var dtoPaging = new VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging.DtoPaging()
                    {
                        Filters = new Dictionary<string, string>()
                        {
                            { "IncidentId", CurrentSelectedIncident?.Id.ToString() }
                        },
                        FiltersType = new Dictionary<string, string>()
                        {
                            { "IncidentId", EFilterTypes.eq.ToString() }
                        }
                    };
                    var listFromDb = dtoDAL?.GetIncidentCallDAL()?.GetList(dtoPaging)?.Value?.ToList();
                    if (listFromDb is null)
                    {
                        listFromDb = new List<DtoIncidentCall>();
                    }

                    // The existing collection is reused and cleared, so controls already bound to
                    // it keep their reference and receive Reset and Add notifications.
                    if (IncidentCallObservableList != null)
                    {
                        IncidentCallObservableList.Clear();
                    }
                    else
                    {
                        IncidentCallObservableList = new System.Collections.ObjectModel.ObservableCollection<DtoIncidentCall>();
                    }

                    // Null entries returned by the DAL are dropped before they reach the view.
                    foreach (var item in listFromDb)
                    {
                        if (item != null)
                        {
                            IncidentCallObservableList.Add(item);
                        }
                    }

                    // Because the collection instance is reused, GetDefaultView hands back the
                    // same view each time, which is why the sort descriptions are cleared before
                    // the Id sort is added again.
                    IncidentCallView = System.Windows.Data.CollectionViewSource.GetDefaultView(IncidentCallObservableList);
                    IncidentCallView.SortDescriptions.Clear();
                    IncidentCallView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
                    IncidentCallView.Filter = IncidentCallFilter;

                }
            }
        }
        #endregion

        #region IncidentSequence
        /// <summary>
        /// Sequence rows of the incident; the camera move buttons change their order numbers in
        /// memory, and SaveIncident writes them back.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<DtoIncidentSequence> IncidentSequenceObservableList { get; set; }
        /// <summary>
        /// Auto-property without change notification; the move handlers read the current clip order
        /// from this view.
        /// </summary>
        public System.ComponentModel.ICollectionView IncidentSequenceView { get; set; }
        public VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence.DtoIncidentSequence CurrentSelectedIncidentSequence
        {
            get { return _currentSelectedIncidentSequence; }
            set
            {
                if (_currentSelectedIncidentSequence != value)
                {
                    _currentSelectedIncidentSequence = value;
                    NotifyPropertyChanged("CurrentSelectedIncidentSequence");
                }
            }
        }
        public void IncidentDetails_WPFControl_SequenceInitialization()
        {
            ReloadIncidentSequence();
        }
        /// <summary>
        /// Reloads sequences for the selected incident into a reused collection and wraps it in a
        /// view from a new CollectionViewSource, sorted by OrderNumber and then by Id, with no
        /// filter.
        /// </summary>
        public void ReloadIncidentSequence()
        {
            if (CurrentSelectedIncident != null)
            {
                dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                if (dtoDAL != null)
                {
                    var dtoPaging = new VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging.DtoPaging()
                    {
                        Filters = new Dictionary<string, string>()
                        {
                            { "IncidentId", CurrentSelectedIncident?.Id.ToString() }
                        },
                        FiltersType = new Dictionary<string, string>()
                        {
                            { "IncidentId", EFilterTypes.eq.ToString() }
                        }
                    };
                    var tmpList = dtoDAL?.GetIncidentSequenceDAL()?.GetList(dtoPaging)?.Value?.ToList();
                    if (tmpList is null)
                    {
                        tmpList = new List<DtoIncidentSequence>();
                    }


                    // Created lazily on the first successful reload and cleared afterwards, so the
                    // same collection instance stays bound.
                    if (IncidentSequenceObservableList == null)
                    {
                        IncidentSequenceObservableList = new System.Collections.ObjectModel.ObservableCollection<DtoIncidentSequence>();
                    }
                    else
                    {
                        IncidentSequenceObservableList.Clear();
                    }

                    // Skips null items so the sort and the move helpers only ever see real
                    // sequence rows.
                    foreach (var item in tmpList)
                    {
                        if (item != null)
                        {
                            IncidentSequenceObservableList.Add(item);
                        }
                    }

                    // A new CollectionViewSource yields a view separate from the collection's
                    // default view, so this sorting does not affect other consumers of
                    // IncidentSequenceObservableList.
                    System.Windows.Data.CollectionViewSource _incidentSequenceViewSource = new System.Windows.Data.CollectionViewSource();
                    _incidentSequenceViewSource.Source = IncidentSequenceObservableList;
                    IncidentSequenceView = _incidentSequenceViewSource.View;

                    IncidentSequenceView.SortDescriptions.Clear();
                    // OrderNumber is the primary key of the sort and Id breaks ties. Example: rows
                    // (Id 5, Order 1), (Id 3, Order 2), (Id 4, Order 2) are shown as 5, 3, 4.
                    IncidentSequenceView.SortDescriptions.Add(new System.ComponentModel.SortDescription("OrderNumber", System.ComponentModel.ListSortDirection.Ascending));
                    IncidentSequenceView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));

                    // Re-applies the sort descriptions added above.
                    IncidentSequenceView.Refresh();
                }
            }
        }
        #endregion

        #region IncidentComment
        public System.Collections.ObjectModel.ObservableCollection<DtoIncidentComment> IncidentCommentObservableList { get; set; }
        public System.ComponentModel.ICollectionView IncidentCommentView { get; set; }
        public VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentComment.DtoIncidentComment CurrentSelectedIncidentComment
        {
            get { return _CurrentSelectedIncidentComment; }
            set
            {
                if (_CurrentSelectedIncidentComment != value)
                {
                    _CurrentSelectedIncidentComment = value;
                    NotifyPropertyChanged("CurrentSelectedIncidentComment");
                }
            }
        }
        /// <summary>
        /// Refreshing the comment view re-runs IncidentCommentFilter, which matches this text
        /// against the comment's User value.
        /// </summary>
        public string searchUserIncidentComment
        {
            get { return _searchUserIncidentComment; }
            set
            {
                if (_searchUserIncidentComment != value)
                {
                    _searchUserIncidentComment = value;
                    NotifyPropertyChanged("searchUserIncidentComment");
                    if (IncidentCommentView != null)
                        IncidentCommentView.Refresh();
                }
            }
        }
        public void IncidentDetails_WPFControl_CommentInitialization()
        {
            ReloadIncidentComment();
        }
        /// <summary>
        /// Keeps a comment when its User contains the search text, ignoring case; a null User, null
        /// search text or non-comment item passes.
        /// </summary>
        private bool IncidentCommentFilter(object item)
        {
            bool passedTextSearch = true;

            var obj = item as DtoIncidentComment;
            if (obj != null && obj.User != null && searchUserIncidentComment != null)
            {
                passedTextSearch = obj.User.IndexOf(searchUserIncidentComment, StringComparison.InvariantCultureIgnoreCase) >= 0;
            }

            return passedTextSearch;
        }
        /// <summary>
        /// Reloads the incident's comments into a reused collection, then builds a new view from
        /// its own CollectionViewSource sorted by Id with the user filter attached.
        /// </summary>
        public void ReloadIncidentComment()
        {
            if (CurrentSelectedIncident != null)
            {
                dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                if (dtoDAL != null)
                {
                    var dtoPaging = new VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging.DtoPaging()
                    {
                        Filters = new Dictionary<string, string>()
                        {
                            { "IncidentId", CurrentSelectedIncident?.Id.ToString() }
                        },
                        FiltersType = new Dictionary<string, string>()
                        {
                            { "IncidentId", EFilterTypes.eq.ToString() }
                        }
                    };
                    var listFromDb = dtoDAL?.GetIncidentCommentDAL()?.GetList(dtoPaging)?.Value?.ToList();
                    if (listFromDb is null)
                    {
                        listFromDb = new List<DtoIncidentComment>();
                    }

                    if (IncidentCommentObservableList != null)
                    {
                        IncidentCommentObservableList.Clear();
                    }
                    else
                    {
                        IncidentCommentObservableList = new System.Collections.ObjectModel.ObservableCollection<DtoIncidentComment>();
                    }

                    foreach (var item in listFromDb)
                    {
                        if (item != null)
                        IncidentCommentObservableList.Add(item);
                    }

                    // A new CollectionViewSource per reload means the previous view is dropped and
                    // IncidentCommentView points at a fresh one.
                    System.Windows.Data.CollectionViewSource _incidentCommentViewSource = new System.Windows.Data.CollectionViewSource();
                    _incidentCommentViewSource.Source = IncidentCommentObservableList;
                    IncidentCommentView = _incidentCommentViewSource.View;
                    IncidentCommentView.SortDescriptions.Clear();
                    IncidentCommentView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
                    // The filter is set after the sort descriptions, and the Refresh below
                    // evaluates both together.
                    IncidentCommentView.Filter = IncidentCommentFilter;

                    IncidentCommentView.Refresh();
                }
            }
        }
        /// <summary>
        /// Delete flow: the selected comment is shown read-only in the detail dialog, which serves
        /// as confirmation; only a true dialog result leads to the DAL Delete call by Id.
        /// </summary>
        private void Button_comment_delete_Click(object sender, RoutedEventArgs e)
        {
            // The user action event is raised before the null check and the dialog, so listeners
            // are told even when nothing is selected or the dialog is cancelled.
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EIncidentDetailsActionId.Incident_Comment_Remove);
            if (CurrentSelectedIncidentComment != null)
            {
                Forms.Wpf.IncidentComment.Window_IncidentComment_details _window = new Forms.Wpf.IncidentComment.Window_IncidentComment_details(EDetailDialogPurpose.ViewSelected, CurrentSelectedIncidentComment);
                if (_window.ShowDialog() == true)
                {
                    var result = dtoDAL?.GetIncidentCommentDAL()?.Delete(CurrentSelectedIncidentComment.Id);
                    // Success requires a non-null result with Success set and a returned entity
                    // whose Id is positive; anything else shows the DAL's message, or a generic
                    // localized text when the message is null.
                    if (result == null || !result.Success || result.Value == null || result.Value.Id <= 0)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(result?.Message ?? Localization.Resources.Strings.CannotPerformThisAction, result?.Caption);
                    }

                    // The list is reloaded whether or not the delete succeeded, so the view shows
                    // what the store now holds.
                    ReloadIncidentComment();
                }
            }
        }
        /// <summary>
        /// Add flow: builds a new comment linked to the selected incident, lets the user fill it in
        /// the dialog, and on acceptance creates it through the DAL and reloads the list.
        /// </summary>
        private void Button_comment_add_Click(object sender, RoutedEventArgs e)
        {
            // The event is sent with the currently selected comment, not the new object, and with
            // the action id shown.
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EIncidentDetailsActionId.Incident_Comment_Copy_NOTUSING);
            if (CurrentSelectedIncident != null)
            {
                DtoIncidentComment _newObj = new DtoIncidentComment();
                _newObj.Incident = CurrentSelectedIncident;
                _newObj.IncidentId = CurrentSelectedIncident.Id;
                // Id -1 marks the object as not yet stored; a successful Create must come back
                // with a positive Id.
                _newObj.Id = -1;

                Forms.Wpf.IncidentComment.Window_IncidentComment_details _window = new Forms.Wpf.IncidentComment.Window_IncidentComment_details(EDetailDialogPurpose.AddNew, _newObj);
                bool? dialogResult = _window.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    // The same object that the dialog edited is passed to Create, so whatever the
                    // dialog wrote into it is saved.
                    var result = dtoDAL?.GetIncidentCommentDAL()?.Create(_newObj);
                    if (result == null || !result.Success || result.Value == null || result.Value.Id <= 0)
                    {
                        // On failure the dialog's input is not kept; the reload below shows only
                        // stored comments.
                        GlobalFunctionsWPFControls.ShowErrorMessage(result?.Message ?? Localization.Resources.Strings.CannotSaveComment, result?.Caption);
                    }

                    ReloadIncidentComment();
                }
            }
        }
        #endregion

        #region Misc
        /// <summary>
        /// Raises PropertyChanged only on a real change, so repeated moves after the first one
        /// raise no further notifications.
        /// </summary>
        public bool CameraReorderExecuted
        {
            get { return _cameraReorderExecuted; }
            set
            {
                if (_cameraReorderExecuted != value)
                {
                    _cameraReorderExecuted = value;
                    NotifyPropertyChanged("CameraReorderExecuted");
                }
            }
        }
        #endregion

        #region Incident

        /// <summary>
        /// Shared DAL handle: set in the constructor and overwritten by every reload; the comment,
        /// call and sequence handlers and LogActivityIncidentOpened use it, while SaveIncident
        /// fetches its own.
        /// </summary>
        public ADtoDAL dtoDAL { get; set; }

        private VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident.DtoIncident _currentSelectedIncident;
        /// <summary>
        /// Central input of the control; assigning a different incident rebuilds all four lists,
        /// records an open entry in the activity log, and only then notifies bindings.
        /// </summary>
        public VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident.DtoIncident CurrentSelectedIncident
        {
            get { return _currentSelectedIncident; }
            set
            {
                if (_currentSelectedIncident != value)
                {
                    _currentSelectedIncident = value;

                    // Reload order is comments, sequences, calls and activity logs; each is
                    // skipped internally when the new value is null, so a null assignment leaves
                    // the old lists visible.
                    IncidentDetails_WPFControl_CommentInitialization();
                    IncidentDetails_WPFControl_SequenceInitialization();
                    IncidentDetails_WPFControl_IncidentCallInitialization();
                    IncidentDetails_WPFControl_IncidentActivityLogInitialization();

                    // The open log is written after the activity log list is rebuilt, so the new
                    // entry does not appear until the next reload, for example when the activity
                    // logs tab is selected again.
                    if (_currentSelectedIncident != null)
                    {
                        try
                        {
                            LogActivityIncidentOpened();
                        }
                        catch (Exception e)
                        {
                            // A failure while writing the log is logged through the platform's
                            // EnvironmentManager and swallowed, so selecting the incident still
                            // completes and the notification below is still raised.
                            VideoOS.Platform.EnvironmentManager.Instance.Log(nameof(IncidentDetails_WPFControl), true, nameof(CurrentSelectedIncident),
                                "Exception happened", e);
                        }
                    } 

                    // Raised last so that bound controls see the incident after every list has
                    // been rebuilt.
                    NotifyPropertyChanged("CurrentSelectedIncident");
                }
            }
        }

        #endregion

        #region Binding
        private List<VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions> _allDynamicOptions;
        /// <summary>
        /// Full list of dynamic types and options from which five per-field views (type, status,
        /// categories 1 to 5) are derived, each filtered by its scope string.
        /// </summary>
        public List<VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions> AllDynamicOptions
        {
            get { return _allDynamicOptions; }
            set
            {
                if (_allDynamicOptions != value)
                {
                    _allDynamicOptions = value;
                    
                    // Each field gets its own CollectionViewSource over the same list, so the five
                    // views carry independent filters; the shared default view could hold only one
                    // filter.
                    AllDynamicOptionsCollectionView_IncidentType = new System.Windows.Data.CollectionViewSource { Source = _allDynamicOptions }.View;
                    AllDynamicOptionsCollectionView_IncidentType.SortDescriptions.Clear();
                    AllDynamicOptionsCollectionView_IncidentType.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
                    AllDynamicOptionsCollectionView_IncidentType.Filter = AllDynamicalOptionCollection_IncidentType_Filter;
                    // Refresh applies the Id sort and the scope filter immediately so the view is
                    // populated when the binding reads it.
                    AllDynamicOptionsCollectionView_IncidentType.Refresh();

                    AllDynamicOptionsCollectionView_IncidentStatus = new System.Windows.Data.CollectionViewSource { Source = _allDynamicOptions }.View;
                    AllDynamicOptionsCollectionView_IncidentStatus.SortDescriptions.Clear();
                    AllDynamicOptionsCollectionView_IncidentStatus.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
                    AllDynamicOptionsCollectionView_IncidentStatus.Filter = AllDynamicalOptionCollection_IncidentStatus_Filter;
                    AllDynamicOptionsCollectionView_IncidentStatus.Refresh();

                    AllDynamicOptionsCollectionView_IncidentCategory1 = new System.Windows.Data.CollectionViewSource { Source = _allDynamicOptions }.View;
                    AllDynamicOptionsCollectionView_IncidentCategory1.SortDescriptions.Clear();
                    AllDynamicOptionsCollectionView_IncidentCategory1.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
                    AllDynamicOptionsCollectionView_IncidentCategory1.Filter = AllDynamicalOptionCollection_IncidentCategory1_Filter;
                    AllDynamicOptionsCollectionView_IncidentCategory1.Refresh();

                    AllDynamicOptionsCollectionView_IncidentCategory2 = new System.Windows.Data.CollectionViewSource { Source = _allDynamicOptions }.View;
                    AllDynamicOptionsCollectionView_IncidentCategory2.SortDescriptions.Clear();
                    AllDynamicOptionsCollectionView_IncidentCategory2.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
                    AllDynamicOptionsCollectionView_IncidentCategory2.Filter = AllDynamicalOptionCollection_IncidentCategory2_Filter;
                    AllDynamicOptionsCollectionView_IncidentCategory2.Refresh();

                    AllDynamicOptionsCollectionView_IncidentCategory3 = new System.Windows.Data.CollectionViewSource { Source = _allDynamicOptions }.View;
                    AllDynamicOptionsCollectionView_IncidentCategory3.SortDescriptions.Clear();
                    AllDynamicOptionsCollectionView_IncidentCategory3.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
                    AllDynamicOptionsCollectionView_IncidentCategory3.Filter = AllDynamicalOptionCollection_IncidentCategory3_Filter;
                    AllDynamicOptionsCollectionView_IncidentCategory3.Refresh();

                    AllDynamicOptionsCollectionView_IncidentCategory4 = new System.Windows.Data.CollectionViewSource { Source = _allDynamicOptions }.View;
                    AllDynamicOptionsCollectionView_IncidentCategory4.SortDescriptions.Clear();
                    AllDynamicOptionsCollectionView_IncidentCategory4.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
                    AllDynamicOptionsCollectionView_IncidentCategory4.Filter = AllDynamicalOptionCollection_IncidentCategory4_Filter;
                    AllDynamicOptionsCollectionView_IncidentCategory4.Refresh();

                    AllDynamicOptionsCollectionView_IncidentCategory5 = new System.Windows.Data.CollectionViewSource { Source = _allDynamicOptions }.View;
                    AllDynamicOptionsCollectionView_IncidentCategory5.SortDescriptions.Clear();
                    AllDynamicOptionsCollectionView_IncidentCategory5.SortDescriptions.Add(new System.ComponentModel.SortDescription("Id", System.ComponentModel.ListSortDirection.Ascending));
                    AllDynamicOptionsCollectionView_IncidentCategory5.Filter = AllDynamicalOptionCollection_IncidentCategory5_Filter;
                    AllDynamicOptionsCollectionView_IncidentCategory5.Refresh();

                    // Raised after all five views exist, so a handler reacting to
                    // AllDynamicOptions can read them already built.
                    NotifyPropertyChanged("AllDynamicOptions");
                }

                // Runs on every assignment while the stored list is null, even when the value did
                // not change; each field whose incident value is set gets a one-item view holding
                // just that value, so a bound selector can still show the current choice.
                if (_allDynamicOptions == null)
                {
                    // Fields whose incident value is null keep whatever view they had before.
                    if (CurrentSelectedIncident.Type != null)
                    {
                        AllDynamicOptionsCollectionView_IncidentType = new System.Windows.Data.ListCollectionView(new System.Collections.Generic.List<VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions> { CurrentSelectedIncident.Type });
                    }

                    if (CurrentSelectedIncident.Status != null)
                    {
                        AllDynamicOptionsCollectionView_IncidentStatus = new System.Windows.Data.ListCollectionView(new System.Collections.Generic.List<VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions> { CurrentSelectedIncident.Status });
                    }

                    if (CurrentSelectedIncident.Category1 != null)
                    {
                        AllDynamicOptionsCollectionView_IncidentCategory1 = new System.Windows.Data.ListCollectionView(new System.Collections.Generic.List<VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions> { CurrentSelectedIncident.Category1 });
                    }

                    if (CurrentSelectedIncident.Category2 != null)
                    {
                        AllDynamicOptionsCollectionView_IncidentCategory2 = new System.Windows.Data.ListCollectionView(new System.Collections.Generic.List<VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions> { CurrentSelectedIncident.Category2 });
                    }

                    if (CurrentSelectedIncident.Category3 != null)
                    {
                        AllDynamicOptionsCollectionView_IncidentCategory3 = new System.Windows.Data.ListCollectionView(new System.Collections.Generic.List<VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions> { CurrentSelectedIncident.Category3 });
                    }

                    if (CurrentSelectedIncident.Category4 != null)
                    {
                        AllDynamicOptionsCollectionView_IncidentCategory4 = new System.Windows.Data.ListCollectionView(new System.Collections.Generic.List<VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions> { CurrentSelectedIncident.Category4 });
                    }

                    if (CurrentSelectedIncident.Category5 != null)
                    {
                        AllDynamicOptionsCollectionView_IncidentCategory5 = new System.Windows.Data.ListCollectionView(new System.Collections.Generic.List<VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions> { CurrentSelectedIncident.Category5 });
                    }
                }
            }
        }

        /// <summary>
        /// Backing field for the incident type options view; the setter raises PropertyChanged so
        /// bound selectors pick up each rebuilt view.
        /// </summary>
        private System.ComponentModel.ICollectionView _allDynamicOptionsCollectionViewIncidentType;
        public System.ComponentModel.ICollectionView AllDynamicOptionsCollectionView_IncidentType
        {
            get { return _allDynamicOptionsCollectionViewIncidentType; }
            set
            {
                if (_allDynamicOptionsCollectionViewIncidentType != value)
                {
                    _allDynamicOptionsCollectionViewIncidentType = value;
                    NotifyPropertyChanged("AllDynamicOptionsCollectionView_IncidentType");
                }
            }
        }

        /// <summary>
        /// Backing field for the status options view, rebuilt or replaced by the AllDynamicOptions
        /// setter.
        /// </summary>
        private System.ComponentModel.ICollectionView _allDynamicOptionsCollectionViewIncidentStatus;
        public System.ComponentModel.ICollectionView AllDynamicOptionsCollectionView_IncidentStatus
        {
            get { return _allDynamicOptionsCollectionViewIncidentStatus; }
            set
            {
                if (_allDynamicOptionsCollectionViewIncidentStatus != value)
                {
                    _allDynamicOptionsCollectionViewIncidentStatus = value;
                    NotifyPropertyChanged("AllDynamicOptionsCollectionView_IncidentStatus");
                }
            }
        }

        /// <summary>
        /// Backing fields and properties for the five category option views follow the same
        /// pattern: store, then notify only when the reference changes.
        /// </summary>
        private System.ComponentModel.ICollectionView _allDynamicOptionsCollectionViewIncidentCategory1;
        public System.ComponentModel.ICollectionView AllDynamicOptionsCollectionView_IncidentCategory1
        {
            get { return _allDynamicOptionsCollectionViewIncidentCategory1; }
            set
            {
                if (_allDynamicOptionsCollectionViewIncidentCategory1 != value)
                {
                    _allDynamicOptionsCollectionViewIncidentCategory1 = value;
                    NotifyPropertyChanged("AllDynamicOptionsCollectionView_IncidentCategory1");
                }
            }
        }

        private System.ComponentModel.ICollectionView _allDynamicOptionsCollectionViewIncidentCategory2;
        public System.ComponentModel.ICollectionView AllDynamicOptionsCollectionView_IncidentCategory2
        {
            get { return _allDynamicOptionsCollectionViewIncidentCategory2; }
            set
            {
                if (_allDynamicOptionsCollectionViewIncidentCategory2 != value)
                {
                    _allDynamicOptionsCollectionViewIncidentCategory2 = value;
                    NotifyPropertyChanged("AllDynamicOptionsCollectionView_IncidentCategory2");
                }
            }
        }

        private System.ComponentModel.ICollectionView _allDynamicOptionsCollectionViewIncidentCategory3;
        public System.ComponentModel.ICollectionView AllDynamicOptionsCollectionView_IncidentCategory3
        {
            get { return _allDynamicOptionsCollectionViewIncidentCategory3; }
            set
            {
                if (_allDynamicOptionsCollectionViewIncidentCategory3 != value)
                {
                    _allDynamicOptionsCollectionViewIncidentCategory3 = value;
                    NotifyPropertyChanged("AllDynamicOptionsCollectionView_IncidentCategory3");
                }
            }
        }

        private System.ComponentModel.ICollectionView _allDynamicOptionsCollectionViewIncidentCategory4;
        public System.ComponentModel.ICollectionView AllDynamicOptionsCollectionView_IncidentCategory4
        {
            get { return _allDynamicOptionsCollectionViewIncidentCategory4; }
            set
            {
                if (_allDynamicOptionsCollectionViewIncidentCategory4 != value)
                {
                    _allDynamicOptionsCollectionViewIncidentCategory4 = value;
                    NotifyPropertyChanged("AllDynamicOptionsCollectionView_IncidentCategory4");
                }
            }
        }

        private System.ComponentModel.ICollectionView _allDynamicOptionsCollectionViewIncidentCategory5;
        public System.ComponentModel.ICollectionView AllDynamicOptionsCollectionView_IncidentCategory5
        {
            get { return _allDynamicOptionsCollectionViewIncidentCategory5; }
            set
            {
                if (_allDynamicOptionsCollectionViewIncidentCategory5 != value)
                {
                    _allDynamicOptionsCollectionViewIncidentCategory5 = value;
                    NotifyPropertyChanged("AllDynamicOptionsCollectionView_IncidentCategory5");
                }
            }
        }
        /// <summary>
        /// Backing field for the configuration object that the view binds to; the constructor
        /// guarantees it is non-null.
        /// </summary>
        private ManagerOptions _managerOptions;

        public ManagerOptions ManagerOptions
        {
            get { return _managerOptions; }
            set
            {
                if (_managerOptions != value)
                {
                    _managerOptions = value;
                    NotifyPropertyChanged("ManagerOptions");
                }
            }
        }


        /// <summary>
        /// Order matters: telemetry is sent, the XAML is built, the DAL is fetched, list setup
        /// runs, options are resolved, the DataContext is set, and the permission checks are
        /// deferred to Loaded, when the named elements are in place.
        /// </summary>
        public IncidentDetails_WPFControl()
        {
            // The open-incident telemetry event is sent each time the control is constructed,
            // before any incident is assigned.
            VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.OpenSelectedIncident, null, null);
            InitializeComponent();

            dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();

            // No incident is set yet at this point, so each of these reloads returns at its null
            // check; they only matter if an incident is already present.
            IncidentDetails_WPFControl_CommentInitialization();
            IncidentDetails_WPFControl_SequenceInitialization();
            IncidentDetails_WPFControl_IncidentCallInitialization();
            IncidentDetails_WPFControl_IncidentActivityLogInitialization();
            if (dtoDAL != null)
            {
                // ManagerOptions is read from a static on ADtoDAL, and only when a DAL instance
                // could be obtained.
                ManagerOptions = ADtoDAL.GlobalSettingsManager?.ManagerOptionInstance;
            }
            // Falls back to a default instance so that bindings to ManagerOptions and the line
            // below never see null.
            ManagerOptions = ManagerOptions == null ? new ManagerOptions() : ManagerOptions;
            // Ensures IncidentExtendedPropsConfig exists, so bindings and code that go through it
            // find an object even when the global settings carry none.
            if (ManagerOptions.IncidentExtendedPropsConfig == null) { ManagerOptions.IncidentExtendedPropsConfig = new IncidentProperties(); }

            // The control is its own binding source; its properties and PropertyChanged events
            // drive the XAML.
            this.DataContext = this;

            // Permission checks run on every Loaded event, so visibility is evaluated again each
            // time the control is added to a visual tree.
            this.Loaded += (sender, args) =>
            {
                CheckPermissions();
            };
        }

        /// <summary>
        /// Filter for the type view: only options whose PropertyScopeStr equals the type scope
        /// constant pass; items of any other class are rejected because result starts as false.
        /// </summary>
        private bool AllDynamicalOptionCollection_IncidentType_Filter(object item)
        {
            bool result = false;
            if (item is VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions _tmp)
            {
                result = _tmp.PropertyScopeStr == DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Type;
            }

            return result;
        }

        /// <summary>
        /// Status filter; same exact string comparison as the type filter, against the status scope
        /// constant.
        /// </summary>
        private bool AllDynamicalOptionCollection_IncidentStatus_Filter(object item)
        {
            bool result = false;
            if (item is VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions _tmp)
            {
                result = _tmp.PropertyScopeStr == DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Status;
            }

            return result;
        }

        /// <summary>
        /// Category filters 1 to 5 each keep only the options whose scope string matches their own
        /// category constant, so one option list feeds five separate selectors.
        /// </summary>
        private bool AllDynamicalOptionCollection_IncidentCategory1_Filter(object item)
        {
            bool result = false;
            if (item is VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions _tmp)
            {
                result = _tmp.PropertyScopeStr == DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category1;
            }

            return result;
        }

        private bool AllDynamicalOptionCollection_IncidentCategory2_Filter(object item)
        {
            bool result = false;
            if (item is VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions _tmp)
            {
                result = _tmp.PropertyScopeStr == DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category2;
            }

            return result;
        }

        private bool AllDynamicalOptionCollection_IncidentCategory3_Filter(object item)
        {
            bool result = false;
            if (item is VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions _tmp)
            {
                result = _tmp.PropertyScopeStr == DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category3;
            }

            return result;
        }

        private bool AllDynamicalOptionCollection_IncidentCategory4_Filter(object item)
        {
            bool result = false;
            if (item is VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions _tmp)
            {
                result = _tmp.PropertyScopeStr == DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category4;
            }

            return result;
        }

        private bool AllDynamicalOptionCollection_IncidentCategory5_Filter(object item)
        {
            bool result = false;
            if (item is VideoOS.IM.Common.Dto.DtoModels.Implementations.DynamicalDataTypesAndOptions.DtoDynamicalDataTypesAndOptions _tmp)
            {
                result = _tmp.PropertyScopeStr == DynamicalTypesAndOptionsScopeStrings.IncidentDetails_Category5;
            }

            return result;
        }
        #endregion

        #region Notify property change + user action event

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName would supply the property name, but every caller in this file passes
        /// the name explicitly as a string, which must match the property name for bindings to
        /// update.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raised by the button handlers with the sender, the entity in context and an action id,
        /// so a host can react to user actions.
        /// </summary>
        public event EventHandler<VideoOS.IM.Plugin.WPFControls.CommonCode.UserActionEventArguments<VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common.ADtoBaseEntity, EIncidentDetailsActionId>> UserActionExecuted;

        /// <summary>
        /// The fourth constructor argument is always passed as null here.
        /// </summary>
        private void NotifyUserActionExecuted(object inControlSender, ADtoBaseEntity inSelectedObjectInstance, EIncidentDetailsActionId inActionId)
        {
            UserActionExecuted?.Invoke(this, new UserActionEventArguments<ADtoBaseEntity, EIncidentDetailsActionId>(inControlSender, inSelectedObjectInstance, inActionId, null));
        }
        #endregion


        /// <summary>
        /// Selecting the activity log tab triggers a fresh fetch, which is how the entry written by
        /// LogActivityIncidentOpened becomes visible.
        /// </summary>
        private void ActivityLogsTabItem_Selected(object sender, RoutedEventArgs e)
        {
            IncidentDetails_WPFControl_IncidentActivityLogInitialization();
        }

        #region Permissions

        /// <summary>
        /// Security ids for the sections of the view; each is passed to
        /// GlobalFunctionsWPFControls.CheckPermission together with a read or write permission id.
        /// </summary>
        private const string IncidentDetailsSecurityId = "743C1A10-C864-4F9F-8A56-57F31E42D1DB";
        private const string IncidentCommentsSecurityId = "567A4819-A38C-4E17-A982-45C780485C13";
        private const string IncidentCamerasSecurityId = "77F8F2A9-9DE8-4048-8D63-26BF44DCCED1";
        private const string IncidentCallsSecurityId = "32979A29-2887-4FF5-B568-3876967F1730";
        private const string IncidentActivityLogsSecurityId = "FBFB0321-AB7E-416D-8B8D-A558D24166FB";
        /// <summary>
        /// Permission ids paired with the section ids: read decides whether a section is shown at
        /// all, and write decides whether its editing buttons are shown.
        /// </summary>
        private const string ReadSecurityPermId = "GENERIC_READ";
        private const string WriteSecurityPermId = "GENERIC_WRITE";
        
        /// <summary>
        /// Runs all five section checks; each one sets visibility only and does not stop the
        /// handlers from running if invoked some other way.
        /// </summary>
        private void CheckPermissions()
        {
            CheckIncidentPermissions();
            CheckIncidentCommentsPermissions();
            CheckIncidentCamerasPermissions();
            CheckIncidentCallsPermissions();
            CheckIncidentActivityLogsPermissions();
        }

        /// <summary>
        /// Write access to incident details alone decides whether the main save button is visible.
        /// </summary>
        private void CheckIncidentPermissions()
        {
            if (GlobalFunctionsWPFControls.CheckPermission(IncidentDetailsSecurityId, WriteSecurityPermId))
            {
                button_mainSave.Visibility = Visibility.Visible;
            }
            else
            {
                button_mainSave.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Without read access the comments grid is collapsed and an "unavailable" grid is shown
        /// instead; with read access, each editing button needs write access on the same security
        /// id.
        /// </summary>
        private void CheckIncidentCommentsPermissions()
        {
            if (GlobalFunctionsWPFControls.CheckPermission(IncidentCommentsSecurityId, ReadSecurityPermId))
            {
                Grid_IncidentComments.Visibility = Visibility.Visible;
                // Hidden rather than Collapsed keeps the placeholder's layout space while it is
                // invisible.
                Grid_InformationUnavailableForIncidentComments.Visibility = Visibility.Hidden;

                // The same write check is repeated for each of the three comment buttons, so they
                // always end up with the same visibility.
                if (GlobalFunctionsWPFControls.CheckPermission(IncidentCommentsSecurityId, WriteSecurityPermId))
                {
                    button_comment_view_edit.Visibility = Visibility.Visible;
                }
                else
                {
                    button_comment_view_edit.Visibility = Visibility.Collapsed;
                }

                if (GlobalFunctionsWPFControls.CheckPermission(IncidentCommentsSecurityId, WriteSecurityPermId))
                {
                    button_comment_add.Visibility = Visibility.Visible;
                }
                else
                {
                    button_comment_add.Visibility = Visibility.Collapsed;
                }

                if (GlobalFunctionsWPFControls.CheckPermission(IncidentCommentsSecurityId, WriteSecurityPermId))
                {
                    button_comment_delete.Visibility = Visibility.Visible;
                }
                else
                {
                    button_comment_delete.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                Grid_IncidentComments.Visibility = Visibility.Collapsed;
                Grid_InformationUnavailableForIncidentComments.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Camera list: read shows the grid, and a single write check shows or hides remove, move
        /// up and move down together.
        /// </summary>
        private void CheckIncidentCamerasPermissions()
        {
            if (GlobalFunctionsWPFControls.CheckPermission(IncidentCamerasSecurityId, ReadSecurityPermId))
            {
                Grid_CameraList.Visibility = Visibility.Visible;
                Grid_InformationUnavailableForIncidentCameraList.Visibility = Visibility.Hidden;

                if (GlobalFunctionsWPFControls.CheckPermission(IncidentCamerasSecurityId, WriteSecurityPermId))
                {
                    button_camera_remove.Visibility = Visibility.Visible;
                    button_camera_moveUp.Visibility = Visibility.Visible;
                    button_camera_moveDown.Visibility = Visibility.Visible;
                }
                else
                {
                    button_camera_remove.Visibility = Visibility.Collapsed;
                    button_camera_moveUp.Visibility = Visibility.Collapsed;
                    button_camera_moveDown.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                Grid_CameraList.Visibility = Visibility.Collapsed;
                Grid_InformationUnavailableForIncidentCameraList.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Calls list: read shows the grid, and write controls only the add button; the view/edit
        /// button is not touched by this method.
        /// </summary>
        private void CheckIncidentCallsPermissions()
        {
            if (GlobalFunctionsWPFControls.CheckPermission(IncidentCallsSecurityId, ReadSecurityPermId))
            {
                Grid_IncidentCallList.Visibility = Visibility.Visible;
                Grid_InformationUnavailableForIncidentCallList.Visibility = Visibility.Hidden;

                if (GlobalFunctionsWPFControls.CheckPermission(IncidentCallsSecurityId, WriteSecurityPermId))
                {
                    button_actions_add.Visibility = Visibility.Visible;
                }
                else
                {
                    button_actions_add.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                Grid_IncidentCallList.Visibility = Visibility.Collapsed;
                Grid_InformationUnavailableForIncidentCallList.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Activity logs need read permission only; no write-controlled buttons exist in this
        /// section.
        /// </summary>
        private void CheckIncidentActivityLogsPermissions()
        {
            if (GlobalFunctionsWPFControls.CheckPermission(IncidentActivityLogsSecurityId, ReadSecurityPermId))
            {
                Grid_IncidentActivityLogDescription.Visibility = Visibility.Visible;
                Grid_InformationUnavailableForIncidentActivityLogDescription.Visibility = Visibility.Hidden;
            }
            else
            {
                Grid_IncidentActivityLogDescription.Visibility = Visibility.Collapsed;
                Grid_InformationUnavailableForIncidentActivityLogDescription.Visibility = Visibility.Visible;
            }
        }

        #endregion

        /// <summary>
        /// Notifies listeners with the incident and then saves it.
        /// </summary>
        private void Button_mainSave_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncident, EIncidentDetailsActionId.Main_Save);
            SaveIncident();
        }

        /// <summary>
        /// Saves the incident, and when camera order was changed, saves each sequence too; it stops
        /// and shows an error at the first failure and gives no success message.
        /// </summary>
        internal void SaveIncident()
        {
            // A local DAL is fetched here, separate from the dtoDAL property that the other
            // handlers use.
            var dtoDAL = GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation?.Invoke();
            if (dtoDAL != null)
            {
                if (CurrentSelectedIncident != null)
                {
                    // An incident without a positive Id is treated as not stored, so an update is
                    // refused with a "refresh" message.
                    if (CurrentSelectedIncident.Id <= 0)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(Localization.Resources.Strings.CannotPerformThisActionRefresh, null);
                        return;
                    }
                    // The incident is saved before any sequences, so a failure here leaves the
                    // sequence order unsaved as well.
                    var result = dtoDAL.GetIncidentDAL()?.Update(CurrentSelectedIncident);
                    if (result == null || !result.Success || result.Value == null || result.Value.Id <= 0)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(result?.Message ?? Localization.Resources.Strings.CannotPerformThisActionRefresh, result?.Caption);
                        return;
                    }

                    // Sequences are only written after a move button set CameraReorderExecuted and
                    // the list holds at least one item.
                    if (CameraReorderExecuted && IncidentSequenceObservableList != null && IncidentSequenceObservableList.Any())
                    {
                        foreach (var entitySequence in IncidentSequenceObservableList)
                        {
                            if (entitySequence == null)
                            {
                                continue;
                            }

                            // Each sequence is updated on its own, so earlier ones stay saved if a
                            // later one fails.
                            var resultSeq = dtoDAL?.GetIncidentSequenceDAL()?.Update(entitySequence);
                            if (resultSeq == null || !resultSeq.Success || resultSeq.Value == null || resultSeq.Value.Id <= 0)
                            {
                                GlobalFunctionsWPFControls.ShowErrorMessage(resultSeq?.Message ?? Localization.Resources.Strings.CannotPerformThisAction, resultSeq?.Caption);
                                // The first failing sequence ends the save; the sequences after it
                                // are not sent.
                                return;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Edits a copy of the selected comment in the dialog; only when the dialog returns true is
        /// that copy sent to Update, and the list is then reloaded from the store.
        /// </summary>
        private void Button_comment_view_edit_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EIncidentDetailsActionId.Incident_Comment_ViewEdit);
            if (CurrentSelectedIncidentComment != null)
            {
                // The dialog receives the object returned by ShallowCopy, not the selected item,
                // so the item shown in the list is not the object being edited.
                var _copyToEdit = (DtoIncidentComment)CurrentSelectedIncidentComment.ShallowCopy();

                Forms.Wpf.IncidentComment.Window_IncidentComment_details _window = new Forms.Wpf.IncidentComment.Window_IncidentComment_details(EDetailDialogPurpose.ViewEditSelected, _copyToEdit);
                if (_window.ShowDialog() == true)
                {
                    // Update receives the edited copy; on failure its changes are not applied to
                    // the list, since the reload below fetches stored data.
                    var result = dtoDAL?.GetIncidentCommentDAL()?.Update(_copyToEdit);
                    if (result == null || !result.Success || result.Value == null || result.Value.Id <= 0)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(result?.Message ?? Localization.Resources.Strings.CannotSaveComment, result?.Caption);
                    }

                    ReloadIncidentComment();
                }
            }
        }
        /// <summary>
        /// Moves the selected clip one place earlier, passing -1 as the direction to the shared
        /// reorder helper.
        /// </summary>
        private void Button_camera_moveUp_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EIncidentDetailsActionId.Incident_Camera_MoveUp);
            if (IncidentSequenceView != null)
            {
                // Clips are taken in the view's current sort order (OrderNumber, then Id), which
                // is the order the helper works on.
                List<DtoIncidentSequence> clips = IncidentSequenceView.OfType<DtoIncidentSequence>().ToList();
                // Order numbers are changed on the shared objects in memory; nothing is saved
                // until SaveIncident runs.
                GlobalFunctionsWPFControls.MoveAndApplyOrderNumbersOnIncidentVideoClipsBySortedList(clips, CurrentSelectedIncidentSequence, -1);
                // Refresh re-sorts the view by the new OrderNumber values so the moved clip
                // appears in its new place.
                IncidentSequenceView.Refresh();

                // Marks that SaveIncident must also write back the sequence rows.
                CameraReorderExecuted = true;
            }
        }

        /// <summary>
        /// Same as move up with direction +1, one place later in the sorted list.
        /// </summary>
        private void Button_camera_moveDown_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EIncidentDetailsActionId.Incident_Camera_MoveDown);
            if (IncidentSequenceView != null)
            {
                List<DtoIncidentSequence> clips = IncidentSequenceView.OfType<DtoIncidentSequence>().ToList();
                GlobalFunctionsWPFControls.MoveAndApplyOrderNumbersOnIncidentVideoClipsBySortedList(clips, CurrentSelectedIncidentSequence, 1);
                IncidentSequenceView.Refresh();

                CameraReorderExecuted = true;
            }
        }

        /// <summary>
        /// Opens the selected call for viewing and editing on a copy; an accepted dialog saves that
        /// copy through Update and the calls list is reloaded.
        /// </summary>
        private void Button_actions_view_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EIncidentDetailsActionId.Incident_Actions_View);
            if (CurrentSelectedIncidentCall != null)
            {
                // The dialog works on the result of ShallowCopy, not on the call shown in the
                // list.
                var _copyToEdit = (DtoIncidentCall)CurrentSelectedIncidentCall.ShallowCopy();

                Forms.Wpf.IncidentCall.Window_IncidentCall_details _window = new Forms.Wpf.IncidentCall.Window_IncidentCall_details(EDetailDialogPurpose.ViewEditSelected, _copyToEdit);
                if (_window.ShowDialog() == true)
                {
                    // On failure the DAL message is shown, or the localized "cannot save call"
                    // text when no message is given.
                    var result = dtoDAL?.GetIncidentCallDAL()?.Update(_copyToEdit);
                    if (result == null || !result.Success || result.Value == null || result.Value.Id <= 0)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(result?.Message ?? Localization.Resources.Strings.CannotSaveCall, result?.Caption);
                    }

                    ReloadIncidentCall();
                }
            }
        }
        /// <summary>
        /// Creates a new call for the selected incident through the detail dialog; success needs a
        /// positive Id in the returned entity, and the list is reloaded in either case.
        /// </summary>
        private void Button_actions_add_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EIncidentDetailsActionId.Incident_Actions_Add);
            if (CurrentSelectedIncident != null)
            {
                DtoIncidentCall _newObj = new DtoIncidentCall();
                _newObj.Incident = CurrentSelectedIncident;
                _newObj.IncidentId = CurrentSelectedIncident.Id;
                // Id -1 marks the call as new; the incident link is set both as object and as Id
                // before the dialog opens.
                _newObj.Id = -1;

                Forms.Wpf.IncidentCall.Window_IncidentCall_details _window = new Forms.Wpf.IncidentCall.Window_IncidentCall_details(EDetailDialogPurpose.AddNew, _newObj);
                bool? dialogResult = _window.ShowDialog();
                if (dialogResult.HasValue && dialogResult.Value)
                {
                    // Create receives the same object that the dialog filled in.
                    var result = dtoDAL?.GetIncidentCallDAL()?.Create(_newObj);
                    if (result == null || !result.Success || result.Value == null || result.Value.Id <= 0)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(result?.Message ?? Localization.Resources.Strings.CannotSaveCall, result?.Caption);
                    }

                    ReloadIncidentCall();
                }
            }
        }
        /// <summary>
        /// Report, close and video only raise UserActionExecuted; any further behaviour is left to
        /// listeners of that event.
        /// </summary>
        private void Button_mainReport_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EIncidentDetailsActionId.Main_Report);
        }

        private void Button_mainClose_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EIncidentDetailsActionId.Main_Close);
        }

        private void Button_mainVideo_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentComment, EIncidentDetailsActionId.Main_Video);
        }

        /// <summary>
        /// The deselect buttons clear one field on the incident in memory; the change is stored
        /// only when the incident is saved.
        /// </summary>
        private void Button_deselect_type_Click(object sender, RoutedEventArgs e)
        {
            CurrentSelectedIncident.Type = null;
        }

        private void Button_deselect_status_Click(object sender, RoutedEventArgs e)
        {
            CurrentSelectedIncident.Status = null;
        }
        private void Button_deselect_category1_Click(object sender, RoutedEventArgs e)
        {
            CurrentSelectedIncident.Category1 = null;
        }

        private void Button_deselect_category2_Click(object sender, RoutedEventArgs e)
        {
            CurrentSelectedIncident.Category2 = null;
        }

        private void Button_deselect_category3_Click(object sender, RoutedEventArgs e)
        {
            CurrentSelectedIncident.Category3 = null;
        }

        private void Button_deselect_category4_Click(object sender, RoutedEventArgs e)
        {
            CurrentSelectedIncident.Category4 = null;
        }

        private void Button_deselect_category5_Click(object sender, RoutedEventArgs e)
        {
            CurrentSelectedIncident.Category5 = null;
        }

        /// <summary>
        /// Removes the selected sequence after the user confirms in its detail dialog, then reloads
        /// the sequence list from the store.
        /// </summary>
        private void Button_camera_remove_Click(object sender, RoutedEventArgs e)
        {
            NotifyUserActionExecuted(sender, CurrentSelectedIncidentSequence, EIncidentDetailsActionId.Incident_Camera_Remove_NOTUSING);
            if (CurrentSelectedIncidentSequence != null)
            {
                // The sequence dialog is used as the confirmation step; only a true result leads
                // to the delete.
                Window_IncidentSequence_details _window = new Window_IncidentSequence_details(CurrentSelectedIncidentSequence);
                if (_window.ShowDialog() == true)
                {
                    // Deleted by Id; success means a returned entity with a positive Id, otherwise
                    // the DAL message is shown.
                    var result = dtoDAL?.GetIncidentSequenceDAL()?.Delete(CurrentSelectedIncidentSequence.Id);
                    if (result == null || !result.Success || result.Value == null || result.Value.Id <= 0)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(result?.Message ?? Localization.Resources.Strings.CannotPerformThisAction, result?.Caption);
                    }

                    // Reloading rebuilds the sequence view, so any in-memory reordering that was
                    // not saved is replaced by stored data.
                    ReloadIncidentSequence();
                }
            }
        }
        
        /// <summary>
        /// Sends a telemetry event when the user switches to the categories, sequence list or
        /// activity logs tab; other tabs send nothing.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling routed event, so selections in lists or selectors
            // inside a tab also arrive here; checking the source limits handling to tab changes.
            if (e.Source is TabControl)
            {
                TabItem selected = (sender as TabControl).SelectedItem as TabItem;
                if (selected != null)
                {
                    // The header text is compared to the localized tab titles, so matching follows
                    // the current UI language.
                    var header = selected.Header.ToString();
                    if (header.Equals(Localization.Resources.Strings.Categories))
                    {
                        VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.IncidentCategoriesTab, null, null);
                    }
                    else if (header.Equals(Localization.Resources.Strings.SequenceList))
                    {
                        VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.IncidentSequencesListTab, null, null);
                    }
                    else if (header.Equals(Localization.Resources.Strings.ActivityLogs))
                    {
                        VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.IncidentActivityLogsTab, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Writes an activity log entry recording that the incident was opened; it runs from the
        /// CurrentSelectedIncident setter, which catches and logs any exception it throws.
        /// </summary>
        private void LogActivityIncidentOpened()
        {
            // The description is stored as JSON of a localizable wrapper holding a translation
            // key, built from the shared prefix plus the entry name, so the text can be translated
            // when shown.
            var activityLogDescriptionJson = Newtonsoft.Json.JsonConvert.SerializeObject(
                new LocalizableDescriptionWrapper(Constants.Translations.TranslationPrefix + "ActivityLog_Incident_Opened", null, null));
            // The SystemString contains {for-operators}, which IncidentActivityLogFilter requires,
            // so this entry is visible in the list; the user fields are copied from the incident
            // itself, and the three UTC times are read separately.
            dtoDAL.IncidentActivityLogDALService.Create(new DtoIncidentActivityLog()
            {
                Description = activityLogDescriptionJson,
                JsonNewValues = "{}",
                JsonOldValues = "{}",
                EntityId = $"Id: {CurrentSelectedIncident.Id}",
                EntityType = CurrentSelectedIncident.GetType().ToString(),
                TimeCreated = DateTime.UtcNow,
                TimeModified = DateTime.UtcNow,
                TimeOfActivityLog = DateTime.UtcNow,

                IncidentId = CurrentSelectedIncident.Id,
                SystemString = "{open-view-action}, {for-operators}",
                Incident = CurrentSelectedIncident,

                CreatedUserId = CurrentSelectedIncident.CreatedUserId,
                CreatedUserName = CurrentSelectedIncident.CreatedUserName,
                ModifiedUserId = CurrentSelectedIncident.ModifiedUserId,
                ModifiedUserName = CurrentSelectedIncident.ModifiedUserName,
            });
        }
    }
}
