/*
 * Shows a text overlay over the video player that reports connection state, playback availability,
 * live status warnings and connection flags, plus a separate diagnostic text box. When the data
 * context becomes a MainModel, the control subscribes to its video feed, state text and digital
 * zoom events, and each event rebuilds only the part it affects. State text is built as a list of
 * lines, each gated by the appearance the state text model assigns to its id, and the strongest
 * appearance decides the background. Changes from hidden to visible can be held back by a
 * configurable delay, so short-lived states never flash on screen. Live status warnings are cached
 * in boolean fields that only change when the incoming data gives a definite value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.VideoPlayer.Resources;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.StateOverlay
{
    public partial class StateOverlayControl
    {
        #region Static members

        /// <summary>
        /// Opaque black fill, used when the appearance is ShowOnBlank so the text stands on a solid
        /// background.
        /// </summary>
        private static SolidColorBrush StateInfoBackgroundBlank;
        /// <summary>
        /// Partly transparent grey fill (alpha 178 of 255), used for ShowOnFadedImage so the video
        /// stays dimly visible under the text.
        /// </summary>
        private static SolidColorBrush StateInfoBackgroundFaded;

        static StateOverlayControl()
        {
            StateInfoBackgroundBlank = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
            // Freezing makes the shared static brushes immutable, which lets every instance of the
            // control reuse them and use them from any thread.
            StateInfoBackgroundBlank.Freeze();
            StateInfoBackgroundFaded = new SolidColorBrush(Color.FromArgb(178, 169, 169, 169));
            StateInfoBackgroundFaded.Freeze();
        }

        #endregion

        #region Private members

        /// <summary>
        /// Cached live status warnings; UpdateLiveStatusMembers keeps them in step with the model,
        /// and UpdateStateInfoText only shows them while connected.
        /// </summary>
        private bool _liveStatusCameraConnectionLost;
        private bool _liveStatusServerRunningOutOfDiskSpace;
        private bool _liveStatusCameraDatabaseFail;
        private bool _liveStatusClientLiveFeedStopped;
        private bool _liveStatusCameraLiveFeedStopped;
        /// <summary>
        /// Non-null only while a delayed reveal is pending; UpdateStateInfoWithDelay uses it to
        /// decide whether a newer update should replace the pending one.
        /// </summary>
        private CancellationTokenSource _delayStateInfoTaskCancellationTokenSource;
        /// <summary>
        /// Pending text and appearance that the delay continuation shows once it runs; later
        /// updates overwrite them while the delay is pending.
        /// </summary>
        private StateTextAppearance __delayedStateInfoAppearance;
        private string __delayedStateInfoPrimaryText = String.Empty;
        private string __delayedStateInfoSecondaryText = String.Empty;

        /// <summary>
        /// What is on screen now, so UpdateStateInfo can skip the visual tree when nothing changed
        /// and the delay logic knows whether the overlay is currently hidden.
        /// </summary>
        private StateTextAppearance __currentStateInfoAppearance;
        private string __currentStateInfoPrimaryText = String.Empty;
        private string __currentStateInfoSecondaryText = String.Empty;

        /// <summary>
        /// Starts as Rect.Empty so the first real location always counts as a change and gets
        /// applied.
        /// </summary>
        private Rect __stateInfoBackgroundLocation = Rect.Empty;
        private string __diagnosticInfoText = String.Empty;

        #endregion

        public StateOverlayControl()
        {
            InitializeComponent();
        }

        private MainModel Model => DataContext as MainModel;

        /// <summary>
        /// Write-only; the rectangle is placed on its Canvas parent and resized only when the value
        /// actually differs, which avoids layout work on repeated events.
        /// </summary>
        private Rect StateInfoBackgroundLocation
        {
            set
            {
                if (__stateInfoBackgroundLocation != value)
                {
                    __stateInfoBackgroundLocation = value;

                    Canvas.SetLeft(_stateInfoBackgroundRectangle, __stateInfoBackgroundLocation.X);
                    Canvas.SetTop(_stateInfoBackgroundRectangle, __stateInfoBackgroundLocation.Y);
                    _stateInfoBackgroundRectangle.Width = __stateInfoBackgroundLocation.Width;
                    _stateInfoBackgroundRectangle.Height = __stateInfoBackgroundLocation.Height;
                }
            }
        }

        /// <summary>
        /// Write-only; whitespace collapses the border and leaves the previous text in the text
        /// block, which does no harm because it is not visible.
        /// </summary>
        private string DiagnosticInfoText
        {
            set
            {
                if (__diagnosticInfoText != value)
                {
                    __diagnosticInfoText = value;

                    if (String.IsNullOrWhiteSpace(__diagnosticInfoText))
                    {
                        _diagnosticInfoBorder.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        _diagnosticInfoBorder.Visibility = Visibility.Visible;
                        _diagnosticInfoTextBlock.Text = __diagnosticInfoText;
                    }
                }
            }
        }

        /// <summary>
        /// Unhooks every handler from the previous model before hooking the new one, so an old
        /// model can no longer drive this control; a null or non-MainModel context leaves the
        /// control unsubscribed.
        /// </summary>
        private void StateOverlayControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldModel = e.OldValue as MainModel;
            if (oldModel != null)
            {
                oldModel.VideoFeedModel.ConnectionStateChanged -= VideoFeedModel_ConnectionStateChanged;
                oldModel.VideoFeedModel.ImageInfoChanged -= VideoFeedModel_ImageInfoChanged;
                oldModel.VideoFeedModel.VideoDiagnosticInfoChanged -= VideoFeedModel_VideoDiagnosticInfoChanged;
                oldModel.VideoFeedModel.LiveStatusDataChanged -= VideoFeedModel_LiveStatusDataChanged;
                oldModel.StateTextModel.StateTextAppearanceChanged -= StateTextModel_StateTextAppearanceChanged;
                oldModel.DigitalZoomModel.ActualZoomRectangleChanged -= DigitalZoomModel_ActualZoomRectangleChanged;
            }

            if (Model == null)
            {
                return;
            }
            Model.VideoFeedModel.ConnectionStateChanged += VideoFeedModel_ConnectionStateChanged;
            Model.VideoFeedModel.ImageInfoChanged += VideoFeedModel_ImageInfoChanged;
            Model.VideoFeedModel.VideoDiagnosticInfoChanged += VideoFeedModel_VideoDiagnosticInfoChanged;
            Model.VideoFeedModel.LiveStatusDataChanged += VideoFeedModel_LiveStatusDataChanged;
            Model.StateTextModel.StateTextAppearanceChanged += StateTextModel_StateTextAppearanceChanged;
            Model.DigitalZoomModel.ActualZoomRectangleChanged += DigitalZoomModel_ActualZoomRectangleChanged;

            // Live status flags are refreshed first because UpdateStateInfoText reads them; the
            // other refreshes bring the overlay in line with the new model without waiting for its
            // events.
            UpdateLiveStatusMembers();
            UpdateStateInfoText();
            UpdateDiagnosticInfoText();
            UpdateStateInfoBackgroundLocation();
        }

        private void DigitalZoomModel_ActualZoomRectangleChanged(object sender, EventArgs e)
        {
            UpdateStateInfoBackgroundLocation();
        }

        private void VideoFeedModel_VideoDiagnosticInfoChanged(object sender, EventArgs e)
        {
            UpdateDiagnosticInfoText();
        }

        /// <summary>
        /// After a disconnect the cached warnings are cleared explicitly, because
        /// UpdateLiveStatusMembers keeps old values whenever a field in the live status data is
        /// null.
        /// </summary>
        private void VideoFeedModel_ConnectionStateChanged(object sender, EventArgs e)
        {
            if (Model.VideoFeedModel.ConnectionState == ConnectionState.Disconnected)
            {
                // Disconnected so reset all live status members to false.
                _liveStatusCameraConnectionLost = false;
                _liveStatusServerRunningOutOfDiskSpace = false;
                _liveStatusCameraDatabaseFail = false;
                _liveStatusClientLiveFeedStopped = false;
                _liveStatusCameraLiveFeedStopped = false;
            }
            UpdateStateInfoText();
        }

        /// <summary>
        /// The image viewport feeds the background position, and the image availability status
        /// feeds the state text, so both are refreshed.
        /// </summary>
        private void VideoFeedModel_ImageInfoChanged(object sender, EventArgs e)
        {
            UpdateStateInfoBackgroundLocation();
            UpdateStateInfoText();
        }

        private void VideoFeedModel_LiveStatusDataChanged(object sender, EventArgs e)
        {
            // The text is rebuilt only when at least one cached warning actually flipped.
            if (UpdateLiveStatusMembers())
            {
                UpdateStateInfoText();
            }
        }

        private void StateTextModel_StateTextAppearanceChanged(object sender, EventArgs e)
        {
            UpdateStateInfoText();
        }

        /// <summary>
        /// Without digital zoom the background covers the image viewport. With zoom it covers the
        /// window size divided by the zoom rectangle, centred on the window: a 800x600 window with
        /// a 0.5x0.5 zoom rectangle gives 1600x1200 at (-400,-300), spreading past the window.
        /// </summary>
        private void UpdateStateInfoBackgroundLocation()
        {
            Rect newStateInfoBackgroundLocation;

            // Rect.Empty marks the state with no zoom active.
            if (Model.DigitalZoomModel.ActualZoomRectangle == Rect.Empty)
            {
                newStateInfoBackgroundLocation = new Rect(Model.VideoFeedModel.ImageInfo.ImageViewport.X, Model.VideoFeedModel.ImageInfo.ImageViewport.Y, Model.VideoFeedModel.ImageInfo.ImageViewport.Width, Model.VideoFeedModel.ImageInfo.ImageViewport.Height);
            }
            else
            {
                double windowWidth = Model.VideoFeedModel.ImageInfo.WindowSize.Width / Model.DigitalZoomModel.ActualZoomRectangle.Width;
                double windowHeight = Model.VideoFeedModel.ImageInfo.WindowSize.Height / Model.DigitalZoomModel.ActualZoomRectangle.Height;

                double windowLeft = (Model.VideoFeedModel.ImageInfo.WindowSize.Width - windowWidth) / 2.0;
                double windowTop = (Model.VideoFeedModel.ImageInfo.WindowSize.Height - windowHeight) / 2.0;

                newStateInfoBackgroundLocation = new Rect(windowLeft, windowTop, windowWidth, windowHeight);
            }

            StateInfoBackgroundLocation = newStateInfoBackgroundLocation;
        }

        /// <summary>
        /// Rebuilds the whole state text from scratch on every call. Each AddStateText call may
        /// append a line and raises the running appearance, which starts as Hidden. Without a video
        /// element no connection-state text is added, but the connection flags below are still
        /// checked. For example, Connected with a camera connection lost and a NotAuthorized flag
        /// yields three lines, if none of those ids is Hidden.
        /// </summary>
        private void UpdateStateInfoText()
        {
            var stateInfoTexts = new List<string>();
            var appearance = StateTextAppearance.Hidden;

            if (Model.VideoFeedModel.VideoElement != null)
            {
                // A missing connection state is reported like a disconnect.
                if (Model.VideoFeedModel.ConnectionState == null)
                {
                    appearance = AddStateText(StateTextId.Disconnected, stateInfoTexts, appearance);
                }
                else
                {
                    switch (Model.VideoFeedModel.ConnectionState.State)
                    {
                        case ConnectionStateState.Disconnected:
                            appearance = AddStateText(StateTextId.Disconnected, stateInfoTexts, appearance);
                            break;
                        case ConnectionStateState.Connecting:
                            appearance = AddStateText(StateTextId.Connecting, stateInfoTexts, appearance);
                            break;
                        case ConnectionStateState.Connected:
                            // With no image yet, or only a blank filler, the plain Connected
                            // message is shown, because there is no recorded-data status to
                            // report.
                            if (Model.VideoFeedModel.ImageInfo == ImageInfo.Empty || Model.VideoFeedModel.ImageInfo.ImageAvailabilityStatus == ImageAvailabilityStatus.BlankFiller)
                            {
                                appearance = AddStateText(StateTextId.Connected, stateInfoTexts, appearance);
                            }
                            else
                            {
		                        #region Codec Check
		                        // Each availability status maps to its own text; statuses not
		                        // listed here add nothing.
		                        switch (Model.VideoFeedModel.ImageInfo.ImageAvailabilityStatus)
		                        {
			                        case ImageAvailabilityStatus.NoData:
										appearance = AddStateText(StateTextId.DatabaseEmpty, stateInfoTexts, appearance);
										break;
			                        case ImageAvailabilityStatus.BeforeDatabaseStart:
				                        appearance = AddStateText(StateTextId.BeforeDatabaseStart, stateInfoTexts, appearance);
				                        break;
			                        case ImageAvailabilityStatus.AfterDatabaseEnd:
				                        appearance = AddStateText(StateTextId.AfterDatabaseEnd, stateInfoTexts, appearance);
				                        break;
			                        case ImageAvailabilityStatus.InGap:
				                        appearance = AddStateText(StateTextId.InGap, stateInfoTexts, appearance);
                                        break;
                                    // Decoding failures only produce a message in a 32-bit process
                                    // for a codec whose name contains "265"; any other decoding
                                    // failure adds nothing.
                                    case ImageAvailabilityStatus.DecodingFailed:
				                        // Only notify the user in a 32-bit process
				                        if (!Environment.Is64BitProcess)
				                        {
					                        if (Model.VideoFeedModel.ImageInfo.Codec.Contains("265"))
					                        {
						                        if (Model.VideoFeedModel.ImageInfo.HardwareAccelerationType == HardwareAcceleration.Intel)
						                        {
							                        if (Model.VideoFeedModel.ImageInfo.HardwareAccelerationType == HardwareAcceleration.None)
							                        {
								                        // no need to notify the user
							                        }
							                        else
							                        {
								                        appearance = AddStateText(StateTextId.H265NotSupported, stateInfoTexts, appearance);
							                        }
						                        }
						                        else
						                        {
							                        appearance = AddStateText(StateTextId.H265NotSupported, stateInfoTexts, appearance);
						                        }
					                        }
				                        }
				                        break;
		                        }
		                        #endregion
                            }

		                    // Live status warnings are appended only in the Connected state and
		                    // stack after the availability text, in this fixed order.
		                    if (_liveStatusCameraConnectionLost)
                            {
                                appearance = AddStateText(StateTextId.CameraConnectionLost, stateInfoTexts, appearance);
                            }

                            if (_liveStatusCameraDatabaseFail)
                            {
                                appearance = AddStateText(StateTextId.CameraDatabaseFail, stateInfoTexts, appearance);
                            }

                            if (_liveStatusServerRunningOutOfDiskSpace)
                            {
                                appearance = AddStateText(StateTextId.ServerRunningOutOfDiskSpace, stateInfoTexts, appearance);
                            }

                            if (_liveStatusClientLiveFeedStopped)
                            {
                                appearance = AddStateText(StateTextId.ClientLiveFeedStopped, stateInfoTexts, appearance);
                            }

                            if (_liveStatusCameraLiveFeedStopped)
                            {
                                appearance = AddStateText(StateTextId.CameraLiveFeedStopped, stateInfoTexts, appearance);
                            }
                            break;
                        case ConnectionStateState.ConnectionFailed:
                            appearance = AddStateText(StateTextId.ConnectionFailed, stateInfoTexts, appearance);
                            break;
                        case ConnectionStateState.ConnectionLost:
                            appearance = AddStateText(StateTextId.ConnectionLost, stateInfoTexts, appearance);
                            break;
                        case ConnectionStateState.Reconnecting:
                            appearance = AddStateText(StateTextId.Reconnecting, stateInfoTexts, appearance);
                            break;
                    }
                }
            }

            // Only update connection flags if the Flags property has been set. Otherwise might turn on erroneous messages.
            if ((Model.VideoFeedModel.ConnectionState != null) && (Model.VideoFeedModel.ConnectionState.Flags != 0))
            {
                if (Model.VideoFeedModel.ConnectionState.Flags.HasFlag(ConnectionStateFlags.NotAuthorized))
                    appearance = AddStateText(StateTextId.NotAuthorized, stateInfoTexts, appearance);

                if (Model.VideoFeedModel.ConnectionState.Flags.HasFlag(ConnectionStateFlags.LicenseInvalid))
                    appearance = AddStateText(StateTextId.LicenseInvalid, stateInfoTexts, appearance);

                if (Model.VideoFeedModel.ConnectionState.Flags.HasFlag(ConnectionStateFlags.MaxNumberOfConnectionsReached))
                    appearance = AddStateText(StateTextId.MaxNumberOfConnectionsReached, stateInfoTexts, appearance);

                if (Model.VideoFeedModel.ConnectionState.Flags.HasFlag(ConnectionStateFlags.PanoramicDewarpFailed))
                    appearance = AddStateText(StateTextId.PanoramicDewarpFailed, stateInfoTexts, appearance);
            }

            // The secondary line is the camera name, with the address on a second line when it is
            // not blank; it is built even when the overlay will be hidden.
            string secondaryText = Model.VideoFeedModel.CameraName;

            if (!String.IsNullOrWhiteSpace(Model.VideoFeedModel.CameraAddress))
            {
                secondaryText += Environment.NewLine + Model.VideoFeedModel.CameraAddress;
            }

            // Multiple messages are shown as separate lines of one primary text block.
            UpdateStateInfoWithDelay(String.Join(Environment.NewLine, stateInfoTexts), secondaryText, appearance);
        }

        /// <summary>
        /// Looks up the appearance configured for the id. A Hidden id adds no text and leaves the
        /// running appearance unchanged. Otherwise one localized line is appended, and the result
        /// is whichever of the two appearances compares greater as an enum value, so the order of
        /// StateTextAppearance members decides which background wins.
        /// </summary>
        private StateTextAppearance AddStateText(StateTextId stateTextId, List<string> stateInfoTexts, StateTextAppearance currentAppearance)
        {
            StateTextAppearance appearance = Model.StateTextModel.GetStateTextAppearance(stateTextId);

            if (appearance != StateTextAppearance.Hidden)
            {
                switch (stateTextId)
                {

                    case StateTextId.AfterDatabaseEnd:
                        stateInfoTexts.Add(Strings.StateOverlayConnectedAfterDatabaseEnd);
                        break;
                    case StateTextId.BeforeDatabaseStart:
                        stateInfoTexts.Add(Strings.StateOverlayConnectedBeforeDatabaseStart);
                        break;
                    case StateTextId.DatabaseEmpty:
                        stateInfoTexts.Add(Strings.StateOverlayConnectedDatabaseEmpty2);
                        break;
                    case StateTextId.LicenseInvalid:
                        stateInfoTexts.Add(Strings.StateOverlayFlagLicenseInvalid);
                        break;
                    case StateTextId.MaxNumberOfConnectionsReached:
                        stateInfoTexts.Add(Strings.StateOverlayFlagMaxNumberOfConnectionsReached);
                        break;
                    case StateTextId.PanoramicDewarpFailed:
                        stateInfoTexts.Add(Strings.StateOverlayFlagPanoramicDewarpFailed);
                        break;
                    case StateTextId.NotAuthorized:
                        stateInfoTexts.Add(Strings.StateOverlayFlagNotAuthorized);
                        break;
                    case StateTextId.Connecting:
                        // Connection messages come in a variant without server info, used when
                        // there is no camera address, and, for failure, loss and reconnecting, a
                        // multicast variant.
                        stateInfoTexts.Add(String.IsNullOrWhiteSpace(Model.VideoFeedModel.CameraAddress) ? Strings.StateOverlayStateConnectingNoServerInfo2 : Strings.StateOverlayStateConnecting2);
                        break;
                    case StateTextId.Connected:
                        stateInfoTexts.Add(String.IsNullOrWhiteSpace(Model.VideoFeedModel.CameraAddress) ? Strings.StateOverlayStateConnectedNoServerInfo2 : Strings.StateOverlayStateConnected2);
                        break;
                    case StateTextId.ConnectionFailed:
                        stateInfoTexts.Add(String.IsNullOrWhiteSpace(Model.VideoFeedModel.CameraAddress)
                            ? Strings.StateOverlayStateConnectionFailedNoServerInfo2
                            : Model.VideoFeedModel.Multicast
                                ? Strings.StateOverlayStateConnectionFailedMulticast2
                                : Strings.StateOverlayStateConnectionFailed2);
                        break;
                    case StateTextId.ConnectionLost:
                        stateInfoTexts.Add
                        (
                            String.IsNullOrWhiteSpace(Model.VideoFeedModel.CameraAddress)
                                ? Strings.StateOverlayStateConnectionLostNoServerInfo2
                                : Model.VideoFeedModel.Multicast
                                    ? Strings.StateOverlayStateConnectionLostMulticast2
                                    : Strings.StateOverlayStateConnectionLost2
                        );
                        break;
                    case StateTextId.Disconnected:
                        stateInfoTexts.Add(Strings.StateOverlayStateDisconnected2);
                        break;
                    case StateTextId.Reconnecting:
                        stateInfoTexts.Add(String.IsNullOrWhiteSpace(Model.VideoFeedModel.CameraAddress)
                            ? Strings.StateOverlayStateReconnectingNoServerInfo2
                            : Model.VideoFeedModel.Multicast
                                ? Strings.StateOverlayStateReconnectingMulticast2
                                : Strings.StateOverlayStateReconnecting2);
                        break;
                    case StateTextId.CameraConnectionLost:
                        stateInfoTexts.Add(Strings.StateOverlayLiveStatusCameraConnectionLost);
                        break;                    
		            case StateTextId.ServerRunningOutOfDiskSpace:
                        stateInfoTexts.Add(Strings.StateOverlayLiveStatusServerRunningOutOfDiskSpace);
                        break;
		            case StateTextId.CameraDatabaseFail:
			            stateInfoTexts.Add(Strings.StateOverlayLiveStatusCameraDatabaseFail);
			            break;
		            case StateTextId.ClientLiveFeedStopped:
			            stateInfoTexts.Add(Strings.StateOverlayLiveStatusCameraClientLiveFeedStopped);
			            break;
		            case StateTextId.CameraLiveFeedStopped:
			            stateInfoTexts.Add(Strings.StateOverlayLiveStatusCameraCameraLiveFeedStopped);
			            break;
		            case StateTextId.H265NotSupported:
			            stateInfoTexts.Add(Strings.StateOverlayH265NotSupported);
			            break;
                }
            }

            // The comparison relies on Hidden ordering below the visible appearances, so any
            // visible id lifts a Hidden total.
            return appearance > currentAppearance ? appearance : currentAppearance;
        }

        /// <summary>
        /// Only a change from hidden to visible is delayed. Updates while a delay is pending either
        /// refresh the pending content or, when Hidden, cancel it. Every other update, and every
        /// update when the delay is zero, is applied at once. Example with a two-second delay:
        /// Connecting arrives while hidden, which starts the timer; one second later Connected
        /// arrives with a Hidden appearance and cancels it, so Connecting is never shown.
        /// </summary>
        private void UpdateStateInfoWithDelay(string primaryText, string secondaryText, StateTextAppearance appearance)
        {
            if (Model.StateTextModel.StateTextDelay != TimeSpan.Zero)
            {
                // While a reveal is pending, nothing is drawn now; the overlay stays hidden until
                // the continuation runs.
                if (_delayStateInfoTaskCancellationTokenSource != null)
                {
                    if (appearance == StateTextAppearance.Hidden)
                    {
                        // The continuation still runs after cancellation, because no continuation
                        // options are passed. It skips the display unless a visible update
                        // arrived since, and then clears the token source.
                        __delayedStateInfoAppearance = StateTextAppearance.Hidden;
                        _delayStateInfoTaskCancellationTokenSource.Cancel();
                    }
                    else
                    {
                        // A newer visible update replaces the pending content, so the reveal shows
                        // the latest state without restarting the timer.
                        __delayedStateInfoPrimaryText = primaryText;
                        __delayedStateInfoSecondaryText = secondaryText;
                        __delayedStateInfoAppearance = appearance;
                    }

                    return;
                }

                // Visible-to-visible and visible-to-hidden changes skip this branch and are
                // applied immediately below.
                if (__currentStateInfoAppearance == StateTextAppearance.Hidden && appearance != StateTextAppearance.Hidden)
                {
                    __delayedStateInfoPrimaryText = primaryText;
                    __delayedStateInfoSecondaryText = secondaryText;
                    __delayedStateInfoAppearance = appearance;

                    _delayStateInfoTaskCancellationTokenSource = new CancellationTokenSource();

                    // The continuation is scheduled on the synchronization context of the calling
                    // thread, which is the UI thread here, so it can touch the controls and the
                    // shared fields without locking.
                    Task.Delay(Model.StateTextModel.StateTextDelay, _delayStateInfoTaskCancellationTokenSource.Token).ContinueWith(task =>
                    {
                        // The delayed appearance is checked here, not the task status, because a
                        // Hidden update may arrive after the delay elapsed but before the
                        // continuation ran, and a visible update may follow it.
                        if (__delayedStateInfoAppearance != StateTextAppearance.Hidden)
                        {
                            UpdateStateInfo(__delayedStateInfoPrimaryText, __delayedStateInfoSecondaryText, __delayedStateInfoAppearance);
                        }

                        // Clearing the token source re-enables the start of a new delay on the
                        // next hidden-to-visible change.
                        _delayStateInfoTaskCancellationTokenSource.Dispose();
                        _delayStateInfoTaskCancellationTokenSource = null;
                    }, TaskScheduler.FromCurrentSynchronizationContext());

                    return;
                }
            }

            UpdateStateInfo(primaryText, secondaryText, appearance);
        }

        /// <summary>
        /// Nothing is touched when text and appearance match what is shown. Hidden collapses
        /// everything. ShowOnFadedImage and ShowOnBlank pick the matching background, and any other
        /// visible appearance shows the text with no background. Blank primary text collapses the
        /// text even when the appearance is visible.
        /// </summary>
        private void UpdateStateInfo(string primaryText, string secondaryText, StateTextAppearance appearance)
        {
            if (__currentStateInfoPrimaryText != primaryText || __currentStateInfoSecondaryText != secondaryText || __currentStateInfoAppearance != appearance)
            {
                __currentStateInfoPrimaryText = primaryText;
                __currentStateInfoSecondaryText = secondaryText;
                __currentStateInfoAppearance = appearance;

                if (__currentStateInfoAppearance == StateTextAppearance.Hidden)
                {
                    _stateTextViewBox.Visibility = Visibility.Collapsed;
                    _stateInfoBackgroundRectangle.Visibility = Visibility.Collapsed;
                }
                else
                {
                    if (__currentStateInfoAppearance == StateTextAppearance.ShowOnFadedImage)
                    {
                        _stateInfoBackgroundRectangle.Fill = StateInfoBackgroundFaded;
                        _stateInfoBackgroundRectangle.Visibility = Visibility.Visible;
                    }
                    else if (__currentStateInfoAppearance == StateTextAppearance.ShowOnBlank)
                    {
                        _stateInfoBackgroundRectangle.Fill = StateInfoBackgroundBlank;
                        _stateInfoBackgroundRectangle.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        _stateInfoBackgroundRectangle.Visibility = Visibility.Collapsed;
                    }

                    if (String.IsNullOrWhiteSpace(__currentStateInfoPrimaryText))
                    {
                        _stateTextViewBox.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        _primaryStateTextBlock.Text = __currentStateInfoPrimaryText;
                        // The camera name and address line is hidden when blank, so the primary
                        // text stands alone.
                        _secondaryStateTextBlock.Visibility = String.IsNullOrWhiteSpace(__currentStateInfoSecondaryText) ? Visibility.Collapsed : Visibility.Visible;
                        _secondaryStateTextBlock.Text = __currentStateInfoSecondaryText;
                        _stateTextViewBox.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        private void UpdateDiagnosticInfoText()
        {
            DiagnosticInfoText = Model.VideoFeedModel.VideoDiagnosticInfo;
        }

        /// <summary>
        /// Returns true only if the stored value flipped. A null newValue compares the value with
        /// itself, so it never changes the value: true stays true. A definite value that differs
        /// flips the stored bool, which for a bool is the same as assigning newValue: stored false
        /// with newValue true becomes true and returns true.
        /// </summary>
        private static bool UpdateLiveStatusValue(ref bool liveStatusValue, bool? newValue)
        {
            // If the newValue == null, then the liveStatusData is unknown and therefore we can not clear the old liveStatusValue.
            if (liveStatusValue != (newValue ?? liveStatusValue))
            {
                liveStatusValue = !liveStatusValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The non-short-circuit |= makes all five updates run even after one reports a change; ||
        /// would skip the rest and leave stale fields.
        /// </summary>
        private bool UpdateLiveStatusMembers()
        {
            var changed = false;

            // With no live status data at all, every warning is cleared, unlike a null field
            // inside the data, which keeps its old value.
            if (Model.VideoFeedModel.LiveStatusData == null)
            {
                changed |= UpdateLiveStatusValue(ref _liveStatusCameraConnectionLost, false);
                changed |= UpdateLiveStatusValue(ref _liveStatusCameraDatabaseFail, false);
                changed |= UpdateLiveStatusValue(ref _liveStatusServerRunningOutOfDiskSpace, false);
                changed |= UpdateLiveStatusValue(ref _liveStatusClientLiveFeedStopped, false);
                changed |= UpdateLiveStatusValue(ref _liveStatusCameraLiveFeedStopped, false);
            }
            else
            {
                changed |= UpdateLiveStatusValue(ref _liveStatusCameraConnectionLost, Model.VideoFeedModel.LiveStatusData.CameraConnectionLost);
                changed |= UpdateLiveStatusValue(ref _liveStatusCameraDatabaseFail, Model.VideoFeedModel.LiveStatusData.CameraDatabaseFail);
                changed |= UpdateLiveStatusValue(ref _liveStatusServerRunningOutOfDiskSpace, Model.VideoFeedModel.LiveStatusData.ServerRunningOutOfDiskSpace);
                changed |= UpdateLiveStatusValue(ref _liveStatusClientLiveFeedStopped, Model.VideoFeedModel.LiveStatusData.ClientLiveFeedStopped);
                // The data reports whether the camera feed started, so it is negated to keep the
                // field meaning stopped.
                changed |= UpdateLiveStatusValue(ref _liveStatusCameraLiveFeedStopped, !Model.VideoFeedModel.LiveStatusData.CameraLiveFeedStarted);
            }

            return changed;
        }
    }
}
