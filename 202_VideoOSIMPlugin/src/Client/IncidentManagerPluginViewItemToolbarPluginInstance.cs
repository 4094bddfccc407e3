/*
 * Adds footage from a camera view item to incident data. Init stores the view item, registers a
 * theme-change receiver that swaps the toolbar icon, and sets the title and tooltip; Close removes
 * that registration. Activate finds the camera behind the view item and opens an options dialog.
 * Each of the three add actions records a code on the shared playback info holder and opens a
 * start/end time picker. On OK it builds a DtoIncidentSequence for that camera and time range and
 * creates it through the DAL from the selector, showing an error message when creation fails.
 */
using System;
using System.Drawing;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Common;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Incident;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentSequence;
using VideoOS.IM.Common.GlobalDefinitions.GeneralForms;
using VideoOS.IM.Common.GlobalDefinitions.Telemetry;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Plugin.Background;
using VideoOS.IM.Plugin.Client.Forms;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.Properties;
using VideoOS.IM.Plugin.WPFControls;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf.Incident;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.IM.Plugin.Client
{
    /// <summary>
    /// Toolbar button on camera view items that adds footage to incidents.
    /// </summary>
    internal class IncidentManagerPluginViewItemToolbarPluginInstance : ViewItemToolbarPluginInstance
    {
        /// <summary>
        /// View item this toolbar is attached to. Activate uses it to find the camera, and its Name
        /// becomes CameraTitle on every sequence created, so Init must set it before Activate runs.
        /// </summary>
        private Item _viewItemInstance;
        /// <summary>
        /// Token returned by RegisterReceiver, kept so Close can unregister the same receiver; it
        /// stays null until Init runs.
        /// </summary>
        private object? _themeChangeHandler;

        /// <summary>
        /// Called when the plugin should initialize the instance.
        /// </summary>
        /// <param name="viewItemInstance">The view item instance the toolbar plugin instance is related to.</param>
        /// <param name="window">The window the toolbar is running in.</param>
        public override void Init(Item viewItemInstance, Item? window)
        {
            _viewItemInstance = viewItemInstance;

            // Subscribes only to theme-changed indications so the icon can follow Smart Client
            // theme switches while the toolbar is alive.
            _themeChangeHandler = EnvironmentManager.Instance.RegisterReceiver(ThemeChangeHandler, new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));

            // Sets the icon for the current theme right away, since no theme message arrives until
            // the user switches themes.
            UpdateToolbarIcon();

            Title = Strings.AddToIncidentProject;
            Tooltip = Strings.AddToIncidentProject;
        }

        /// <summary>
        /// Receiver callback for the theme message. It ignores the message contents and returns
        /// null because no reply is sent.
        /// </summary>
        private object? ThemeChangeHandler(Message message, FQID destination, FQID sender)
        {
            UpdateToolbarIcon();

            return null;
        }

        /// <summary>
        /// Only ThemeType.Dark gets the dark bitmap; any other theme value falls through to the
        /// light one.
        /// </summary>
        private void UpdateToolbarIcon()
        {
            Icon = (ClientControl.Instance.Theme.ThemeType == ThemeType.Dark) ?
                Common.GlobalFunctions.GetBitmapFromIcon(Resources.ToolbarIconDark) :
                Common.GlobalFunctions.GetBitmapFromIcon(Resources.ToolbarIconLight);
        }

        /// <summary>
        /// Opens the camera options dialog for the related camera.
        /// </summary>
        public override void Activate()
        {
            // Guid.Empty signals that no camera could be found for this view item, and the check
            // below stops there.
            Guid relatedCameraId = Common.GlobalHelperFunctions.GetRelatedCameraGuid(_viewItemInstance);

            if (relatedCameraId != Guid.Empty)
            {
                // The callback gets the action chosen in the options dialog. The switch handles
                // the three add actions, and ViewDraftSequence is checked separately after it.
                Common.GlobalFunctions.OpenWindow_SingleCameraOptionDialog(relatedCameraId, delegate (CameraViewOptions.MyFormActions inAction)
                {
                    switch (inAction)
                    {
                        case CameraViewOptions.MyFormActions.AddCameraToDraftSequence:

                            // Records on the shared holder which action started the picker (1
                            // draft sequence, 2 existing incident, 3 new incident). It is set
                            // before the picker is built because the picker is handed the same
                            // holder.
                            IncidentManagerBackgroundPlugin.PlaybackInfoHolderClassInstance.CameraViewOptions_MyFormActions_IntValue = 1;

                            WPFControls.Forms.Wpf.Window_StartEndTimePicker wTime = new(relatedCameraId, IncidentManagerBackgroundPlugin.PlaybackInfoHolderClassInstance);
                            // The handler is attached before ShowDialog so it is already in place
                            // when the picker reports the user's choice; any result other than OK
                            // does nothing.
                            wTime.MyActionChosen += delegate (Window_StartEndTimePicker.MyFormActions inMyFormActionWTime)
                            {
                                if (inMyFormActionWTime == Window_StartEndTimePicker.MyFormActions.OK)
                                {
                                    //Sending Telemetry
                                    VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.AddCameraToDraftSequence, null, null);

                                    // Links the footage to the plugin's active draft sequence.
                                    // When there is none, both DraftSequence and DraftSequenceId
                                    // are null.
                                    var dtoIncidentSequence = new DtoIncidentSequence()
                                    {
                                        CameraId = relatedCameraId,
                                        CameraTitle = _viewItemInstance.Name,
                                        StartTime = wTime.StartTime,
                                        EndTime = wTime.EndTime,

                                        DraftSequence = IncidentManagerPluginDefinition.ActiveDraftSequenceOnPlugin,
                                        DraftSequenceId = IncidentManagerPluginDefinition.ActiveDraftSequenceOnPlugin?.Id
                                    };
                                    // Each null-conditional step yields null if the selector
                                    // delegate, the DAL or the sequence DAL is missing, and a null
                                    // response counts as a failure below.
                                    DtoIncidentSequenceResponse? dtoObject = GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke()?.GetIncidentSequenceDAL()?.Create(dtoIncidentSequence);

                                    // Creation fails when there is no response, Success is false,
                                    // Value is null, or the returned Id is 0 or less. The message
                                    // falls back to CannotAddSequence when the response has none.
                                    if (dtoObject is null || !dtoObject.Success || dtoObject.Value is null || dtoObject?.Value?.Id <= 0)
                                    {
                                        GlobalFunctionsWPFControls.ShowErrorMessage(dtoObject?.Message ?? Strings.CannotAddSequence, dtoObject?.Caption);
                                    }
                                }
                            };
                            // Blocks until the picker closes; the handler above has already run by
                            // then if OK was chosen.
                            wTime.ShowDialog();
                            break;
                        case CameraViewOptions.MyFormActions.AddCameraToExistingIncident:

                            IncidentManagerBackgroundPlugin.PlaybackInfoHolderClassInstance.CameraViewOptions_MyFormActions_IntValue = 2;

                            WPFControls.Forms.Wpf.Window_StartEndTimePicker wTime2 = new(relatedCameraId, IncidentManagerBackgroundPlugin.PlaybackInfoHolderClassInstance);
                            wTime2.MyActionChosen += delegate (Window_StartEndTimePicker.MyFormActions inMyFormActionWTime)
                            {
                                if (inMyFormActionWTime == Window_StartEndTimePicker.MyFormActions.OK)
                                {
                                    // Opens the incident list in selection mode. Only
                                    // SelectIncident with a non-null incident creates a sequence;
                                    // any other outcome adds nothing.
                                    Common.GlobalFunctions.OpenWindow_IncidentList(EListDialogPurpose.SelectEntity, delegate (Window_Incident_List.MyFormActions inAction, DtoIncident? inSelectedObject)
                                    {
                                        if (inAction == Window_Incident_List.MyFormActions.SelectIncident)
                                        {
                                            if (inSelectedObject is not null)
                                            {
                                                // Ties the footage to the chosen incident by both
                                                // object and Id.
                                                var dtoIncidentSequence = new DtoIncidentSequence()
                                                {
                                                    CameraId = relatedCameraId,
                                                    CameraTitle = _viewItemInstance.Name,
                                                    StartTime = wTime2.StartTime,
                                                    EndTime = wTime2.EndTime,

                                                    Incident = inSelectedObject,
                                                    IncidentId = inSelectedObject.Id
                                                };
                                                DtoIncidentSequenceResponse? dtoObject = GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke()?.GetIncidentSequenceDAL()?.Create(dtoIncidentSequence);

                                                // Same failure test as the draft path. Telemetry
                                                // below is tracked after this check whether or not
                                                // creation succeeded.
                                                if (dtoObject is null || !dtoObject.Success || dtoObject.Value is null || dtoObject.Value.Id <= 0)
                                                {
                                                    GlobalFunctionsWPFControls.ShowErrorMessage(dtoObject?.Message ?? Strings.CannotAddSequence, dtoObject?.Caption);
                                                }

                                                //Sending Telemetry
                                                VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.AddCameraToExistingIncident, null, null);
                                            }
                                        }
                                    });
                                }
                            };
                            wTime2.ShowDialog();
                            break;
                        case CameraViewOptions.MyFormActions.StartNewIncident:

                            IncidentManagerBackgroundPlugin.PlaybackInfoHolderClassInstance.CameraViewOptions_MyFormActions_IntValue = 3;
                            WPFControls.Forms.Wpf.Window_StartEndTimePicker wTime3 = new(relatedCameraId, IncidentManagerBackgroundPlugin.PlaybackInfoHolderClassInstance);
                            wTime3.MyActionChosen += delegate (Window_StartEndTimePicker.MyFormActions inMyFormActionWTime)
                            {
                                if (inMyFormActionWTime == Window_StartEndTimePicker.MyFormActions.OK)
                                {
                                    // The new-incident form is given all available dynamic data
                                    // options from the selector.
                                    Window_NewIncidentDetailToSave w = new(GlobalIncidentManagerPluginDtoDALInstanceSelector.AllAvailableDynamicalDataOptions);
                                    w.MyActionChosen += delegate (Window_NewIncidentDetailToSave.MyFormActions inAction, DtoIncident? inNewObject)
                                    {
                                        if (inAction == Window_NewIncidentDetailToSave.MyFormActions.Save)
                                        {
                                            // The incident start is stamped with local time at
                                            // save, not with the picker's StartTime.
                                            inNewObject.Start = DateTime.Now;

                                            // The DAL is fetched once so that the incident and its
                                            // sequence are created through the same instance, in
                                            // that order.
                                            ADtoDAL? dtoDAL = GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                                            DtoIncidentResponse? dtoObject = dtoDAL?.GetIncidentDAL()?.Create(inNewObject);
                                            // If the incident cannot be created, the method
                                            // returns so that no sequence is created for an
                                            // incident that does not exist.
                                            if (dtoObject is null || !dtoObject.Success || dtoObject.Value is null || dtoObject.Value.Id <= 0)
                                            {
                                                GlobalFunctionsWPFControls.ShowErrorMessage(dtoObject?.Message ?? Strings.CannotCreateIncidentProject, dtoObject?.Caption);
                                                return;
                                            }

                                            // Uses the incident returned by the server, since its
                                            // Id (greater than 0 after the check) is only assigned
                                            // on create.
                                            var dtoIncidentSequence = new DtoIncidentSequence()
                                            {
                                                CameraId = relatedCameraId,
                                                CameraTitle = _viewItemInstance.Name,
                                                StartTime = wTime3.StartTime,
                                                EndTime = wTime3.EndTime,

                                                Incident = dtoObject.Value,
                                                IncidentId = dtoObject.Value.Id
                                            };
                                            DtoIncidentSequenceResponse? dtoObject2 = dtoDAL?.GetIncidentSequenceDAL()?.Create(dtoIncidentSequence);

                                            // If this second create fails, the incident created
                                            // above stays in place; only an error is shown.
                                            if (dtoObject2 is null || !dtoObject2.Success || dtoObject2.Value is null || dtoObject2.Value.Id <= 0)
                                            {
                                                GlobalFunctionsWPFControls.ShowErrorMessage(dtoObject2?.Message ?? Strings.CannotAddSequence, dtoObject2?.Caption);
                                            }

                                            //Sending Telemetry
                                            VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.StartNewIncident, null, null);
                                        }
                                    };
                                    // Opened from inside the picker's OK handler, so the incident
                                    // form appears only after a time range is confirmed.
                                    w.ShowDialog();
                                }
                            };
                            wTime3.ShowDialog();
                            break;
                    }

                    // Viewing the draft sequence needs no time range, so it opens directly without
                    // a picker or a holder code.
                    if (inAction == CameraViewOptions.MyFormActions.ViewDraftSequence)
                    {
                        Common.GlobalFunctions.OpenWindow_ViewDraftSequence();
                    }
                });
            }
        }

        /// <summary>
        /// Is called when the plugin is going to close - all allocated resources should be freed.
        /// </summary>
        public override void Close()
        {
            // Releases the theme receiver registered in Init so the closed toolbar no longer
            // receives theme messages.
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangeHandler);
        }
    }
}
