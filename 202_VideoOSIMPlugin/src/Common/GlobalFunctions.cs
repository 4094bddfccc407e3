/*
 * Static entry points that open the plugin's modal windows and connect the actions chosen in them
 * to data-access calls. The sub-options menu can hand off to the draft-sequence window. That
 * window's handler attaches draft sequences to an existing incident, or to a newly created one,
 * through the DAL returned by GlobalIncidentManagerPluginDtoDALInstanceSelector, and it reloads
 * the draft list after each child dialog closes. Menu geometry is kept in two static properties
 * that raise StaticPropertyChanged when they change. The class also holds a depth-first search for
 * a named child under a named parent in the platform item tree, and a camera-options dialog that
 * can replay a stored choice instead of showing itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.GlobalDefinitions;
using GeneralForms = VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Common.GlobalDefinitions.Telemetry;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf.Incident;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf.IncidentSequence;
using Strings = VideoOS.IM.Plugin.Localization.Resources.Strings;

namespace VideoOS.IM.Plugin.Common
{
    public class GlobalFunctions
    {
        #region StaticNotifyPropertyChanged

        //create the event
        public static event System.ComponentModel.PropertyChangedEventHandler StaticPropertyChanged;
        //protected void
        private static void StaticNotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            //fire the event
            StaticPropertyChanged?.Invoke(null, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion StaticNotifyPropertyChanged

        #region NotifyPropertyChanged

        //create the event
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        //protected void
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            //fire the event
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion NotifyPropertyChanged

        /// <summary>
        /// P/Invoke declaration for the Win32 SetParent function. SetLastError makes the Win32
        /// error code available through Marshal.GetLastWin32Error after a failing call.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetParent", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        #region Actions

        public static Action Action_SelectIncident { get; set; }
        public static Action Action_StartLiveIncident { get; set; }
        public static Action Action_StartLiveIncidentNoClips { get; set; }

        #endregion //Actions

        #region Menu Option Properties

        private static MyWindowSizeAndLocation _myOwnerWindowSizeAndLocationSubMenuOption;
        /// <summary>
        /// Owner geometry passed to the sub-options menu so it can position itself when it opens.
        /// </summary>
        public static MyWindowSizeAndLocation MyOwnerWindowSizeAndLocation_SubMenyOption
        {
            get
            {
                return _myOwnerWindowSizeAndLocationSubMenuOption;
            }
            set
            {
                // Raises the event only when the new value differs under !=, so assigning the same
                // value again stays silent.
                if (_myOwnerWindowSizeAndLocationSubMenuOption != value)
                {
                    _myOwnerWindowSizeAndLocationSubMenuOption = value;
                    StaticNotifyPropertyChanged();
                }
            }
        }

        #endregion //Menu Option Properties

        #region Methods
        /// <summary>
        /// Closes the sub-options menu opened most recently. Each OpenWindow_Menus_SubOptions call
        /// replaces it, and the action-chosen handler invokes it before opening the draft window.
        /// </summary>
        private static System.Action _mainMenuOptionMenuSubOptionCloseAction;

        /// <summary>
        /// The owner geometry is applied first, and the geometry the menu actually ends up with is
        /// then stored in the _Incident property.
        /// </summary>
        /// <summary>
        /// The toolbar picture of an icon resource: a bitmap of its own, or null when there is no icon.
        /// </summary>
        public static System.Drawing.Bitmap GetBitmapFromIcon(System.Drawing.Image icon)
        {
            // The copy is a new Bitmap, which is disposable, and the caller is responsible for
            // disposing it.
            return icon == null ? null : new System.Drawing.Bitmap(icon);
        }

        public static void OpenWindow_Menus_SubOptions()
        {
            // The handler is subscribed before the modal call so that choices made inside the
            // dialog reach f_menusOption_MyActionChosen.
            Client.Forms.MainOptions_Menus_SubOptions f_menusOption = new Client.Forms.MainOptions_Menus_SubOptions();

            //Subscribe to action
            f_menusOption.MyActionChosen += f_menusOption_MyActionChosen;

            //set location and position
            f_menusOption.UpdatePositionOnOwnerChange(MyOwnerWindowSizeAndLocation_SubMenyOption);
            // The form's values are read after positioning but before ShowDialog, so they record
            // where the menu opens, not where the user later moves it.
            MyOwnerWindowSizeAndLocation_SubMenyOption_Incident = new MyWindowSizeAndLocation(
                    f_menusOption.Left,
                    f_menusOption.Top,
                    new Size(f_menusOption.Size.Width, f_menusOption.Size.Height),
                    (System.Windows.WindowState)f_menusOption.WindowState);

            // Captures this particular form instance, so a later invocation closes this menu even
            // after another menu has been created.
            _mainMenuOptionMenuSubOptionCloseAction = new Action(() =>
            {
                f_menusOption.Close();
                f_menusOption.Hide();
            });


            // Blocks until the menu closes. Any window opened by the action handler runs its own
            // modal loop nested inside this call.
            f_menusOption.ShowDialog();
        }

        /// <summary>
        /// Only the ViewDraftSequence choice is handled here; every other choice is ignored by this
        /// method.
        /// </summary>
        static void f_menusOption_MyActionChosen(Client.Forms.MainOptions_Menus_SubOptions.MyFormActions inMyFormAction)
        {
            if (inMyFormAction == Client.Forms.MainOptions_Menus_SubOptions.MyFormActions.ViewDraftSequence)
            {
                MainMenuOptionMenuSubOptionIncidentMenuCloseAction?.Invoke();
                _mainMenuOptionMenuSubOptionCloseAction?.Invoke();
                // The owner window is shown again before the draft window opens, so the draft
                // dialog appears with the main window visible behind it.
                IncidentManagerPluginDefinition.OwnerWindow?.Show();
                
                // Called from inside the menu's event, so the draft window's modal loop runs
                // before the menu's ShowDialog returns.
                OpenWindow_ViewDraftSequence();
            }
        }

        private static MyWindowSizeAndLocation _myOwnerWindowSizeAndLocationSubMenuOptionIncident;
        public static MyWindowSizeAndLocation MyOwnerWindowSizeAndLocation_SubMenyOption_Incident
        {
            get
            {
                return _myOwnerWindowSizeAndLocationSubMenuOptionIncident;
            }
            set
            {
                if (_myOwnerWindowSizeAndLocationSubMenuOptionIncident != value)
                {
                    _myOwnerWindowSizeAndLocationSubMenuOptionIncident = value;
                    StaticNotifyPropertyChanged();
                }
            }
        }
        private static readonly Action MainMenuOptionMenuSubOptionIncidentMenuCloseAction;

        /// <summary>
        /// Shows the draft-sequence list modally and dispatches its four actions. Each branch opens
        /// a child dialog, waits for it, and then calls ReloadData so the list reflects the
        /// sequences that were just moved to an incident.
        /// </summary>
        public static void OpenWindow_ViewDraftSequence()
        {
            Window_ViewDraftSequence wViewDraftSequence = new Window_ViewDraftSequence(GeneralForms.EListDialogPurpose.View);

            //Subscribe to action
            wViewDraftSequence.MyActionChosen += (Window_ViewDraftSequence.MyFormActions inMyFormAction) =>
            {
                // The incident picked in the list gets every draft sequence, not only the selected
                // ones.
                if (inMyFormAction == Window_ViewDraftSequence.MyFormActions.ViewDraftSequence_AddAllToIncident)
                {
                    Window_Incident_List w_incidentList = new Window_Incident_List(GeneralForms.EListDialogPurpose.Select);
                    w_incidentList.MyActionChosen += (inAction, inSelectedObject) => AddAllSequencesToIncident(wViewDraftSequence, inAction, inSelectedObject);
                    w_incidentList.ShowDialog();
                    wViewDraftSequence.ReloadData();
                    return;
                }

                if (inMyFormAction == Window_ViewDraftSequence.MyFormActions.ViewDraftSequence_PlayClip)
                {
                    // No incident is passed, so the video window plays just the selected draft
                    // sequences.
                    Window_Incident_ViewLiveVideos w_liveVideos = new Window_Incident_ViewLiveVideos(null);
                    w_liveVideos.SetActiveVideoClips(wViewDraftSequence.GetAllSelectedSequences());
                    w_liveVideos.ShowDialog();
                    wViewDraftSequence.ReloadData();
                    return;
                }

                if (inMyFormAction == Window_ViewDraftSequence.MyFormActions.ViewDraftSequence_SaveAllAsNew)
                {
                    // The DAL may be null here. SaveNewIncidentWithSequences then gets a null
                    // create response and shows an error instead of saving.
                    ADtoDAL aDtoDal = GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                    List<DtoIncidentSequence> allSequences = wViewDraftSequence.GetAllSequences();
                    // An empty or missing draft list stops the action before any dialog opens.
                    if (allSequences == null || allSequences.Count <= 0)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(Strings.CannotPerformThisAction, null);
                        return;
                    }

                    // The list is reloaded and counted again to detect changes since the first
                    // read. For example, 5 sequences before and 4 after the reload makes the
                    // counts differ, so an error is shown and nothing is saved.
                    wViewDraftSequence.ReloadData();
                    List<DtoIncidentSequence> newQueryClipsToAddToIncident = wViewDraftSequence.GetAllSequences();
                    if (newQueryClipsToAddToIncident != null && newQueryClipsToAddToIncident.Count != allSequences.Count)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(Strings.CannotPerformThisAction, null);
                        return;
                    }

                    Window_NewIncidentDetailToSave w_newIncident = new Window_NewIncidentDetailToSave(GlobalIncidentManagerPluginDtoDALInstanceSelector.AllAvailableDynamicalDataOptions, null);
                    // The lambda captures the reloaded list, so the sequences attached to the new
                    // incident are the ones read just before this dialog opened.
                    w_newIncident.MyActionChosen += (inAction, inNewObject) => SaveNewIncidentWithSequences(aDtoDal, newQueryClipsToAddToIncident, inAction, inNewObject);
                    w_newIncident.ShowDialog();
                    wViewDraftSequence.ReloadData();
                    return;
                }

                // Only the first selected sequence is moved; see AddSelectedSequenceToIncident.
                if (inMyFormAction == Window_ViewDraftSequence.MyFormActions.ViewDraftSequence_SelectiveSave)
                {
                    Window_Incident_List w_incidentList = new Window_Incident_List(GeneralForms.EListDialogPurpose.Select);
                    w_incidentList.MyActionChosen += (inAction, inSelectedObject) => AddSelectedSequenceToIncident(wViewDraftSequence, inAction, inSelectedObject);
                    w_incidentList.ShowDialog();
                    wViewDraftSequence.ReloadData();
                }
            };

            wViewDraftSequence.ShowDialog();
        }

        /// <summary>
        /// Runs only when the incident list reports SelectIncident with a non-null incident. A null
        /// DAL or an empty draft list shows an error and changes nothing.
        /// </summary>
        private static void AddAllSequencesToIncident(Window_ViewDraftSequence wViewDraftSequence, Window_Incident_List.MyFormActions inAction, DtoIncident inSelectedObject)
        {
            if (inAction == Window_Incident_List.MyFormActions.SelectIncident && inSelectedObject != null)
            {
                ADtoDAL aDtoDal = GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                List<DtoIncidentSequence> sequences = wViewDraftSequence.GetAllSequences();
                if (aDtoDal == null || sequences == null || sequences.Count <= 0)
                {
                    GlobalFunctionsWPFControls.ShowErrorMessage(Strings.CannotPerformThisAction, null);
                    return;
                }

                // Sequences are updated one at a time. The first failure shows its message and
                // stops the loop, and the sequences already updated remain attached to the
                // incident.
                foreach (DtoIncidentSequence sequence in sequences)
                {
                    sequence.Incident = inSelectedObject;
                    sequence.IncidentId = inSelectedObject.Id;
                    var response = aDtoDal.GetIncidentSequenceDAL()?.Update(sequence);
                    // An update counts as successful only if the response exists, reports Success,
                    // and carries a value whose Id is greater than zero. Anything else is treated
                    // as a failure.
                    if (response == null || !response.Success || response.Value == null || response.Value.Id <= 0L)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(response?.Message ?? Strings.CannotPerformThisAction, response?.Caption);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Attaches only the first selected sequence. With nothing selected the method returns
        /// silently. With a null DAL the response stays null, so the standard error is shown.
        /// </summary>
        private static void AddSelectedSequenceToIncident(Window_ViewDraftSequence wViewDraftSequence, Window_Incident_List.MyFormActions inAction, DtoIncident inSelectedObject)
        {
            if (inAction == Window_Incident_List.MyFormActions.SelectIncident && inSelectedObject != null)
            {
                ADtoDAL aDtoDal = GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                DtoIncidentSequence sequence = wViewDraftSequence.GetAllSelectedSequences()?.FirstOrDefault();
                if (sequence != null)
                {
                    sequence.Incident = inSelectedObject;
                    sequence.IncidentId = inSelectedObject.Id;
                    var response = aDtoDal != null ? aDtoDal.GetIncidentSequenceDAL()?.Update(sequence) : null;
                    if (response == null || !response.Success || response.Value == null || response.Value.Id <= 0L)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(response?.Message ?? Strings.CannotPerformThisAction, response?.Caption);
                    }
                }
            }
        }

        /// <summary>
        /// Acts only on Save. The incident must be created first, because the sequences need the
        /// stored incident's Id.
        /// </summary>
        private static void SaveNewIncidentWithSequences(ADtoDAL aDtoDal, List<DtoIncidentSequence> newQueryClipsToAddToIncident, Window_NewIncidentDetailToSave.MyFormActions inAction, DtoIncident inNewObject)
        {
            if (inAction == Window_NewIncidentDetailToSave.MyFormActions.Save)
            {
                // A null DAL makes this response null, which leads to the cannot-create error
                // below.
                var incidentResponse = aDtoDal?.GetIncidentDAL()?.Create(inNewObject);
                if (incidentResponse == null || !incidentResponse.Success || incidentResponse.Value == null || incidentResponse.Value.Id <= 0L)
                {
                    GlobalFunctionsWPFControls.ShowErrorMessage(incidentResponse?.Message ?? Strings.CannotCreateIncidentProject, incidentResponse?.Caption);
                    return;
                }

                // Telemetry is recorded only after the incident has been created successfully,
                // before any sequence is attached.
                VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.ViewDraftSequence, null, null);

                // Switches to the stored incident returned by Create, so the sequences get the Id
                // assigned on save. For example, if Create returns Id 42, every sequence's
                // IncidentId becomes 42.
                inNewObject = incidentResponse.Value;
                // A failed sequence update stops the loop, but the incident that was already
                // created is kept.
                foreach (DtoIncidentSequence sequence in newQueryClipsToAddToIncident)
                {
                    sequence.Incident = inNewObject;
                    sequence.IncidentId = inNewObject.Id;
                    var response = aDtoDal.GetIncidentSequenceDAL()?.Update(sequence);
                    if (response == null || !response.Success || response.Value == null || response.Value.Id <= 0L)
                    {
                        GlobalFunctionsWPFControls.ShowErrorMessage(response?.Message ?? Strings.CannotPerformThisAction, response?.Caption);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the incident detail window modally with the caller's handler plus a built-in
        /// handler that plays the incident's videos.
        /// </summary>
        public static void OpenWindow_IncidentDetails(DtoIncident inIncident, Window_incidentDetail.MyActionChosenEventHandler inActions)
        {
            Window_incidentDetail win_incident = new Window_incidentDetail(GlobalIncidentManagerPluginDtoDALInstanceSelector.AllAvailableDynamicalDataOptions, inIncident);

            //Subscribe to action
            win_incident.MyActionChosen += inActions;
            // Registered after the caller's handler, so on the multicast event the caller's code
            // runs first for every action, including Main_Video.
            win_incident.MyActionChosen += (Window_incidentDetail.MyFormActions inAction2, DtoIncident inSelectedObject) =>
            {
                if (inAction2 == Window_incidentDetail.MyFormActions.Main_Video)
                {
                    Window_Incident_ViewLiveVideos w_liveVideos = new Window_Incident_ViewLiveVideos(inSelectedObject);
                    // The sequences are read from the detail window at the moment of the click, so
                    // clips added while it is open are included.
                    w_liveVideos.SetActiveVideoClips(win_incident.GetAllSequences());
                    w_liveVideos.ShowDialog();
                }
            };

            win_incident.ShowDialog();
        }

        /// <summary>
        /// Thin wrapper that subscribes the caller's handler and shows the incident list modally,
        /// with the given purpose.
        /// </summary>
        public static void OpenWindow_IncidentList(GeneralForms.EListDialogPurpose inPurpose, Window_Incident_List.MyActionChosenEventHandler inActions)
        {
            Window_Incident_List w_incidentList = new Window_Incident_List(inPurpose);

            //Subscribe to action
            w_incidentList.MyActionChosen += inActions;
            w_incidentList.ShowDialog();
        }

        /// <summary>
        /// Depth-first search over the item tree that returns the first match. For each item whose
        /// name equals the parent name, its direct children are checked by name before its subtree
        /// is searched; every item's subtree is searched, and only then does
        /// the search move to the next sibling. The items in the top-level list are never matched
        /// themselves. A null or empty list returns null.
        /// </summary>
        public static VideoOS.Platform.Item FindParentChildItem(List<VideoOS.Platform.Item> inItems, string inParentName, string inChildName)
        {
            if (inItems != null && inItems.Any())
            {
                foreach (VideoOS.Platform.Item item in inItems)
                {
                    if (item != null)
                    {
                        List<VideoOS.Platform.Item> children = item.GetChildren();

                        // The parent check runs before descending, so a direct child of a matching
                        // item is preferred over any deeper match found in the same subtree.
                        VideoOS.Platform.Item directChild = item.Name == inParentName ? FindParentDirectChildItem(children, inChildName) : null;
                        if (directChild != null)
                            return directChild;

                        // Recursing with the children list means a null or empty child list simply
                        // returns null here.
                        VideoOS.Platform.Item nestedChild = FindParentChildItem(children, inParentName, inChildName);
                        if (nestedChild != null)
                            return nestedChild;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Linear scan that returns the first non-null item whose Name equals inChildName by
        /// ordinal string comparison. Null entries are skipped, and a null or empty list returns
        /// null.
        /// </summary>
        public static VideoOS.Platform.Item FindParentDirectChildItem(List<VideoOS.Platform.Item> inItems, string inChildName)
        {
            if (inItems != null && inItems.Any())
            {
                foreach (VideoOS.Platform.Item item in inItems)
                {
                    if (item != null && item.Name == inChildName)
                        return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Either replays a stored camera-option choice or asks the user for one, and both paths
        /// report the result through inActions.
        /// </summary>
        public static void OpenWindow_SingleCameraOptionDialog(Guid inRelatedCameraId, Client.Forms.CameraViewOptions.MyActionChosenEventHandler inActions)
        {
            var playbackInfoHolder = Background.IncidentManagerBackgroundPlugin.PlaybackInfoHolderClassInstance;
            // Replays only when a playback time-selection process is active and it refers to this
            // same camera. Otherwise the dialog is shown.
            if (playbackInfoHolder != null
                && playbackInfoHolder.PlaybackActualProcessType != EPlaybackTimeSelectProcess.None
                && playbackInfoHolder.PlaybackInformationHolder != null
                && playbackInfoHolder.PlaybackInformationHolder.Tmp_CameraGuid == inRelatedCameraId)
            {
                if (inActions != null)
                {
                    // The choice is stored as an integer and cast back to the enum. With a null
                    // handler the stored choice is not delivered anywhere and no dialog appears.
                    Client.Forms.CameraViewOptions.MyFormActions chosenAction = (Client.Forms.CameraViewOptions.MyFormActions)playbackInfoHolder.CameraViewOptions_MyFormActions_IntValue;
                    inActions.Invoke(chosenAction);
                }
            }
            else
            {
                // Shown modally. The caller's handler receives the choice made in the dialog.
                Client.Forms.CameraViewOptions f_camOption = new Client.Forms.CameraViewOptions();
                //Subscribe to action
                f_camOption.MyActionChosen += inActions;
                f_camOption.ShowDialog();
            }
        }

        #endregion //Methods
    }
}
