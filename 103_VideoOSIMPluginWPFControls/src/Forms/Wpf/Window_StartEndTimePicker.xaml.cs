namespace VideoOS.IM.Plugin.WPFControls.Forms.Wpf
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;

    using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
    using VideoOS.IM.Plugin.WPFControls.CommonCode;

    /// <summary>
    ///     Represents the Window_StartEndTimePicker class.
    /// </summary>
    public partial class Window_StartEndTimePicker : Window, INotifyPropertyChanged
    {
        /// <summary>
        ///     Holds the information holder needed to be passed into the presented form.
        /// </summary>
        private PlaybackTimeInfoHolderClass _PlaybackInfoHolder;

        /// <summary>
        ///     Holds the value of the Start Time associated with this form.
        /// </summary>
        private DateTime? _StartTime;

        /// <summary>
        ///     Holds the value of the End Time associated with this form.
        /// </summary>
        private DateTime? _EndTime;

        /// <summary>
        ///     Represents the MyFormActions enum.
        /// </summary>
        public enum MyFormActions
        {
            /// <summary>
            /// CloseWindow and OK end the selection. The two pick-up actions leave the holder in a
            /// picking state so the next window built with it can resume.
            /// </summary>
            CloseWindow =0,
            OK = 1,
            StartTimePikupProcess = 2,
            EndTimePikupProcess = 3
        }

        /// <summary>
        ///     Holds the information holder needed to be passed into the presented form.
        /// </summary>
        public PlaybackTimeInfoHolderClass PlaybackInfoHolder
        {
            get
            {
                return this._PlaybackInfoHolder;
            }
            set
            {
                if (this._PlaybackInfoHolder != value)
                {
                    this._PlaybackInfoHolder = value;
                    this.NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        ///     Holds the value of the Start Time associated with this form.
        /// </summary>
        public DateTime? StartTime
        {
            get
            {
                return this._StartTime;
            }
            set
            {
                // Writes through to the holder's sequence only when the value changes, creating
                // the holder and its sequence if missing, so after any change the holder carries
                // the same start time.
                if (this._StartTime != value)
                {
                    this._StartTime = value;
                    this.NotifyPropertyChanged();
                    if (this.PlaybackInfoHolder == null)
                    {
                        this.PlaybackInfoHolder = new PlaybackTimeInfoHolderClass();
                    }

                    if (this.PlaybackInfoHolder.PlaybackInformationHolder == null)
                    {
                        this.PlaybackInfoHolder.PlaybackInformationHolder = new DtoIncidentSequence();
                    }

                    this.PlaybackInfoHolder.PlaybackInformationHolder.StartTime = this._StartTime;
                }
            }
        }

        /// <summary>
        ///     Holds the value of the End Time associated with this form.
        /// </summary>
        public DateTime? EndTime
        {
            get
            {
                return this._EndTime;
            }
            set
            {
                // Mirror of the StartTime setter for the end time; keep the two in step.
                if (this._EndTime != value)
                {
                    this._EndTime = value;
                    this.NotifyPropertyChanged();
                    if (this.PlaybackInfoHolder == null)
                    {
                        this.PlaybackInfoHolder = new PlaybackTimeInfoHolderClass();
                    }

                    if (this.PlaybackInfoHolder.PlaybackInformationHolder == null)
                    {
                        this.PlaybackInfoHolder.PlaybackInformationHolder = new DtoIncidentSequence();
                    }

                    this.PlaybackInfoHolder.PlaybackInformationHolder.EndTime = this._EndTime;
                }
            }
        }

        /// <summary>
        ///     Event to notify other objects that the process has finished along with the chosen action as argument.
        /// </summary>
        public event MyActionChosenEventHandler MyActionChosen;

        /// <summary>
        ///     Defines the method signature for handling the "MyActionChosenEventHandler" event.
        /// </summary>
        /// <param name="inMyFormAction"> Action associated with the current event.</param>
        public delegate void MyActionChosenEventHandler(MyFormActions inMyFormAction);

        /// <summary>
        ///     Signals that the action has been chosen  and passes it as argument if listeners are attached.
        /// </summary>
        /// <param name="inMyFormAction"> Action to be signaled.</param>
        public void NotifyMyActionChosen(MyFormActions inMyFormAction)
        {
            // fire event to notify all subscribers that the task was completed and pass the result as argument
            if (this.MyActionChosen != null)
            {
                this.MyActionChosen(inMyFormAction);
            }
        }

        /// <summary>
        ///     Constructor for the window.
        /// </summary>
        public Window_StartEndTimePicker(Guid inCameraGuide, PlaybackTimeInfoHolderClass inPlaybackInfoHolderClassInstance)
        {
            this.InitializeComponent();
            // Apply the client UI theme stylings and configs to the process window.
            GlobalFunctionsWPFControls.UpdateWindowToCalbeviaTheme(this);
            this.PlaybackInfoHolder = inPlaybackInfoHolderClassInstance;

            // Resets to a default five-minute clip ending now and records this camera on the
            // sequence. Example: opened at 10:00:00 gives 09:55:00 to 10:00:00. DateTime.Now is
            // read twice, so the span can exceed five minutes by the time between the two reads.
            Action LoadNowFrom5MinBefore = new Action(() =>
                {
                    this.StartTime = DateTime.Now.AddMinutes(-5);
                    this.EndTime = DateTime.Now;
                    this.PlaybackInfoHolder.PlaybackActualProcessType = EPlaybackTimeSelectProcess.NewEvidenceCameraVideoProcessStarted;
                    if (this.PlaybackInfoHolder.PlaybackInformationHolder == null)
                    {
                        this.PlaybackInfoHolder.PlaybackInformationHolder = new DtoIncidentSequence();
                    }
                    this.PlaybackInfoHolder.PlaybackInformationHolder.Tmp_CameraGuid = inCameraGuide;
                    // A known playback position replaces the default start, while the end stays at
                    // now.
                    if (this.PlaybackInfoHolder.PlaybackCurrentTime != null)
                    {
                        this.StartTime = this.PlaybackInfoHolder.PlaybackCurrentTime;
                    }
                    return;
                });

            // With a null holder nothing is loaded. Both times stay null and PlaybackInfoHolder
            // remains null until a time is set.
            if (this.PlaybackInfoHolder != null)
            {
                // None means no clip is in progress, so the defaults are loaded.
                if (this.PlaybackInfoHolder.PlaybackActualProcessType == EPlaybackTimeSelectProcess.None)
                {
                    // load now from 5 min before
                    LoadNowFrom5MinBefore();
                }
                else if (this.PlaybackInfoHolder.PlaybackActualProcessType == EPlaybackTimeSelectProcess.NewEvidenceCameraVideoProcessStarted)
                {
                    // Reopening for the same camera restores the clip being edited. A different
                    // camera discards it and starts from the defaults.
                    if (this.PlaybackInfoHolder.PlaybackInformationHolder != null)
                    {
                        if (this.PlaybackInfoHolder.PlaybackInformationHolder.Tmp_CameraGuid == inCameraGuide)
                        {
                            this.StartTime = this.PlaybackInfoHolder.PlaybackInformationHolder.StartTime;
                            this.EndTime = this.PlaybackInfoHolder.PlaybackInformationHolder.EndTime;
                        }
                        else
                        {
                            // load now from 5 min before
                            LoadNowFrom5MinBefore();
                        }
                    }
                    else
                    {
                        // Like LoadNowFrom5MinBefore, this path records inCameraGuide on
                        // the new sequence.
                        this.PlaybackInfoHolder.PlaybackInformationHolder = new DtoIncidentSequence();
                        this.PlaybackInfoHolder.PlaybackInformationHolder.Tmp_CameraGuid = inCameraGuide;
                        this.StartTime = DateTime.Now.AddMinutes(-5);
                        this.EndTime = DateTime.Now;
                    }
                }
                else if (this.PlaybackInfoHolder.PlaybackActualProcessType == EPlaybackTimeSelectProcess.CameraStartTimePickingProcess)
                {
                    // Returning from a start-time pick: the playback position becomes the start
                    // and the stored end is kept. The state then goes back to
                    // NewEvidenceCameraVideoProcessStarted, so a later reopen restores the clip
                    // instead of picking again.
                    if (this.PlaybackInfoHolder.PlaybackInformationHolder == null)
                    {
                        this.PlaybackInfoHolder.PlaybackInformationHolder = new DtoIncidentSequence();
                    }
                    if (this.PlaybackInfoHolder.PlaybackInformationHolder.Tmp_CameraGuid == inCameraGuide)
                    {
                        this.StartTime = this.PlaybackInfoHolder.PlaybackCurrentTime;
                        this.EndTime = this.PlaybackInfoHolder.PlaybackInformationHolder.EndTime;
                        this.PlaybackInfoHolder.PlaybackActualProcessType = EPlaybackTimeSelectProcess.NewEvidenceCameraVideoProcessStarted;
                    }
                    else
                    {
                        // load now from 5 min before
                        LoadNowFrom5MinBefore();
                    }
                }
                else if (this.PlaybackInfoHolder.PlaybackActualProcessType == EPlaybackTimeSelectProcess.CameraEndTimePickingProcess)
                {
                    // Returning from an end-time pick: mirror of the start case, with the playback
                    // position becoming the end.
                    if (this.PlaybackInfoHolder.PlaybackInformationHolder == null)
                    {
                        this.PlaybackInfoHolder.PlaybackInformationHolder = new DtoIncidentSequence();
                    }

                    if (this.PlaybackInfoHolder.PlaybackInformationHolder.Tmp_CameraGuid == inCameraGuide)
                    {
                        this.StartTime = this.PlaybackInfoHolder.PlaybackInformationHolder.StartTime;
                        this.EndTime = this.PlaybackInfoHolder.PlaybackCurrentTime;
                        this.PlaybackInfoHolder.PlaybackActualProcessType = EPlaybackTimeSelectProcess.NewEvidenceCameraVideoProcessStarted;
                    }
                    else
                    {
                        // load now from 5 min before
                        LoadNowFrom5MinBefore();
                    }
                }
            }

            // Set after the times are loaded so bindings start from those values. Nothing could
            // listen to the notifications raised earlier in the constructor.
            this.DataContext = this;
        }

        /// <summary>
        ///     Property changed event necessary for the ability to update binded values.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///     Notifies the subscribers for the "PropertyChanged" event that the value has been changed.
        /// </summary>
        /// <param name="propertyName">
        ///     Optional parameter that specifies the property name that will be passed as argument.
        ///     If it is not specified it will automatically be populated with the name of the method who invoked it.
        /// </param>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        ///     Handles the Click event of the Button_cancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult can only be set on a window opened with ShowDialog, and WPF throws
            // otherwise. Subscribers are notified before CancelOperationProcess runs, so they
            // still see the holder as it was at the click.
            this.DialogResult = false;
            this.NotifyMyActionChosen(MyFormActions.CloseWindow);
            this.PlaybackInfoHolder?.CancelOperationProcess();
            this.Close();
        }

        /// <summary>
        ///     Handles the Click event of the Button_ok control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void Button_ok_Click(object sender, RoutedEventArgs e)
        {
            // Same order as cancel: result, notification, then CancelOperationProcess. The chosen
            // times already live in the holder through the property setters, so the holder is
            // where the caller reads them.
            this.DialogResult = true;
            this.NotifyMyActionChosen(MyFormActions.OK);
            this.PlaybackInfoHolder?.CancelOperationProcess();
            this.Close();
        }

        /// <summary>
        ///     Handles the Click event of the Button_endTimeplaybackpickerprocess control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void Button_endTimePlaybackPickerProcess_Click(object sender, RoutedEventArgs e)
        {
            // Makes ShowDialog return false, and the caller learns the reason through
            // EndTimePikupProcess. The process type is set before the event so subscribers see the
            // picking state. The holder keeps the clip, so the next window built with it enters
            // the end-time branch of the constructor.
            this.DialogResult = false;
            if (this.PlaybackInfoHolder != null)
            {
                this.PlaybackInfoHolder.PlaybackActualProcessType = EPlaybackTimeSelectProcess.CameraEndTimePickingProcess;
            }
            this.NotifyMyActionChosen(MyFormActions.EndTimePikupProcess);
            this.Close();
        }

        /// <summary>
        ///     Handles the Click event of the Button_starttimeplaybackpickerprocess control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void Button_startTimePlaybackPickerProcess_Click(object sender, RoutedEventArgs e)
        {
            // Start-time counterpart of the end-time pick-up. The next window built with this
            // holder takes the playback position as the start.
            this.DialogResult = false;
            if (this.PlaybackInfoHolder != null)
            {
                this.PlaybackInfoHolder.PlaybackActualProcessType = EPlaybackTimeSelectProcess.CameraStartTimePickingProcess;
            }
            this.NotifyMyActionChosen(MyFormActions.StartTimePikupProcess);
            this.Close();
        }
    }
}
