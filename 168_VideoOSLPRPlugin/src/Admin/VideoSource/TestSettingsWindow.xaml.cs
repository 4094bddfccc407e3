/*
 * Shows a WPF window that plays live video from a camera while an LPR server runs a test preview
 * of a video source's settings, and lists the plates it reads. ShowTestSettingsWindow builds the
 * window, Init stores the source, server id and client manager, and Window_Loaded then starts a
 * background thread. That thread starts the preview through the plugin command client and polls
 * status and detected plates until a stop flag, a plate limit or a time limit ends the loop. Once
 * a start response exists, its finally block asks the server to stop the preview. Every UI change
 * made by the thread goes through the Dispatcher into a bound Model, and Window_Closing tears down
 * the video and raises the stop flag.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.LPR.Plugin.WebService;
using VideoOS.Platform;
using Strings = VideoOS.LPR.Plugin.Resources.Strings;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public partial class TestSettingsWindow
    {
        /// <summary>
        /// Init has to run before ShowDialog because Window_Loaded reads the stored video source
        /// item, and the worker uses the client manager and server id. ShowDialog blocks until the
        /// window closes.
        /// </summary>
        public static void ShowTestSettingsWindow(VideoSourceItem videoSourceItem, Guid lprServerId, PluginCommandClientManager clientManager)
        {
            TestSettingsWindow testSettingsWindow = new TestSettingsWindow();

            testSettingsWindow.Init(videoSourceItem, lprServerId, clientManager);
            testSettingsWindow.ShowDialog();
        }

        /// <summary>
        /// The thread stops polling once the model holds this many plates. Whole batches are added,
        /// so the count can go past the limit: 8 plates plus a batch of 3 gives 11, and then the
        /// loop stops.
        /// </summary>
        private const int MAX_DETECTED_LICENSE_PLATE_COUNT = 10;
        /// <summary>
        /// Time limit for the polling loop, counted from after the preview start returns a
        /// non-empty id.
        /// </summary>
        private const int MAX_RUN_TIME_MINUTES = 5;

        private LiveVideoUserControl _liveVideoUserControl;
        private Thread _lprServiceTestThread;
        private Model _model = new Model();
        private VideoSourceItem _videoSourceItem;
        private Guid _lprServerId;
        /// <summary>
        /// Starts true so nothing counts as running. Window_Loaded clears it before starting the
        /// thread, and Window_Closing sets it again so the loop exits at its next check.
        /// </summary>
        private bool _stopLprServiceTestThread = true;
        private PluginCommandClientManager _clientManager;

        #region Constructors
        public TestSettingsWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only stores the values, which Window_Loaded and the worker read later.
        /// </summary>
        public void Init(VideoSourceItem videoSourceItem, Guid lprServerId, PluginCommandClientManager clientManager)
        {
            _videoSourceItem = videoSourceItem;
            _lprServerId = lprServerId;
            _clientManager = clientManager;
        }
        #endregion

        /// <summary>
        /// The model is bound first so the statuses set below appear in the window. If the camera
        /// is not found, neither video nor the test thread is started and only the unknown-camera
        /// status is shown.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = _model;

            // The camera is looked up in the platform configuration, and the returned item's FQID
            // is the one used to connect the live video.
            Item item = VideoOS.Platform.Configuration.Instance.GetItem(_videoSourceItem.CameraFQID);
            if (item != null)
            {
                _model.CameraName = item.Name;

                _liveVideoUserControl = new LiveVideoUserControl();
                _liveVideoUserControl.BackColor = System.Drawing.Color.Black;
                _liveVideoUserControl.Dock = System.Windows.Forms.DockStyle.Fill;

                _previewWindowsFormsHost.Child = _liveVideoUserControl;

                _liveVideoUserControl.Connect(item.FQID);

                // Cleared before Start so the new thread's loop does not exit at once.
                _stopLprServiceTestThread = false;

                _lprServiceTestThread = new Thread(LprServiceTestThread);
                // Copies the UI thread's cultures so resource strings read on the worker match the
                // window's language.
                _lprServiceTestThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                _lprServiceTestThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                _lprServiceTestThread.Name = "LPR Test Window";
                _lprServiceTestThread.Start();

                // The worker's status updates are marshalled onto this UI thread, so they are
                // applied after this handler returns and replace this initial text.
                _model.Status = Strings.TestSettingsWindowStatusInitializing;
            }
            else
            {
                _model.Status = Strings.TestSettingsWindowStatusUnknownCamera;
            }
        }

        private void _closeButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The live video is disconnected and disposed before the host's child is cleared, then
            // the host itself is disposed and its field set to null.
            if (_liveVideoUserControl != null)
            {
                _liveVideoUserControl.Disconnect();
                _liveVideoUserControl.Dispose();
                _liveVideoUserControl = null;
            }

            _previewWindowsFormsHost.Child = null;
            _previewWindowsFormsHost.Dispose();
            _previewWindowsFormsHost = null;

            // Only raises the flag and drops the reference. The thread is not joined: it finishes
            // its current server calls, sees the flag, and then its finally block stops the
            // preview.
            if (_lprServiceTestThread != null)
            {
                _stopLprServiceTestThread = true;
                _lprServiceTestThread = null;
            }
        }

        /// <summary>
        /// Called from the worker thread. When off the dispatcher's thread it calls itself again
        /// through Dispatcher.Invoke, so the model is changed only on the UI thread and the caller
        /// waits until the update is done.
        /// </summary>
        private void SetStatusThreadSafe(String status)
        {
            if (this.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                this.Dispatcher.Invoke(new Action(() => { SetStatusThreadSafe(status); }));
            }
            else
            {
                _model.Status = status;
            }
        }

        /// <summary>
        /// Uses the same marshalling as SetStatusThreadSafe, but returns the total plate count so
        /// the worker can check the limit without touching the UI-owned collection. The cast
        /// unboxes the int returned by Invoke.
        /// </summary>
        private int AddDetectedLicensePlatesThreadSafe(DetectedLicensePlate[] detectedLicensePlates)
        {
            if (this.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                return (int)this.Dispatcher.Invoke(new Func<int>(() => { return AddDetectedLicensePlatesThreadSafe(detectedLicensePlates); }));
            }
            
            foreach (DetectedLicensePlate detectedLicensePlate in detectedLicensePlates)
            {
                _model.DetectedLicensePlates.Add(detectedLicensePlate);
            }

            return _model.DetectedLicensePlates.Count;
        }

        /// <summary>
        /// Each pass makes two server calls: a status poll, then a plate fetch that may wait up to
        /// its hang time. The stop flag and time limit are therefore checked about once per pass.
        /// </summary>
        private void LprServiceTestThread()
        {
            IPluginCommandClient client = null;
            TestPreviewStartResp testPreviewStartResp = null;

            try
            {
                client = _clientManager.GetClient();
                // Sends the serialized video source and the current site's server id. Every later
                // call repeats that id together with the preview id returned here.
                testPreviewStartResp = client.TestPreviewStart(_lprServerId, new TestPreviewStartParams() { SerializedVideoSourceItem = _videoSourceItem.SerializeItem(), ManagementServerId = VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.Id});
                // An empty id means no preview was started. Because the response object exists,
                // the finally block still sends a stop with that empty id.
                if (testPreviewStartResp.TestPreviewId == Guid.Empty)
                {
                    SetStatusThreadSafe(VideoOS.LPR.Plugin.Resources.Strings.ErrorCodeUnknownError);
                    return;
                }

                DateTime stopTime = DateTime.UtcNow.AddMinutes(MAX_RUN_TIME_MINUTES);

                while (!_stopLprServiceTestThread)
                {
                    TestPreviewGetStatusResp testPreviewStatusResp = client.TestPreviewGetStatus(_lprServerId, new TestPreviewGetStatusParams() { TestPreviewId = testPreviewStartResp.TestPreviewId, ManagementServerId = VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.Id });
                    if (testPreviewStatusResp != null && testPreviewStatusResp.VideoSourceStatus != null)
                    {
                        // If the error value's text begins with "Error", the preview is shown as
                        // still starting; any other value is shown as running.
                        if (testPreviewStatusResp.VideoSourceStatus.Errors.ToString().StartsWith("Error", StringComparison.Ordinal))
                        {
                            SetStatusThreadSafe(VideoOS.LPR.Plugin.Resources.Strings.TestSettingsWindowStatusLprStarting);
                        }
                        else
                        {
                            SetStatusThreadSafe(VideoOS.LPR.Plugin.Resources.Strings.TestSettingsWindowStatusLprRunning);
                        }
                    }
                    else
                    {
                        // A missing response or video source status is taken to mean the server
                        // ended the preview. The loop is left with no further polls, and the
                        // finally block still sends a stop.
                        SetStatusThreadSafe(VideoOS.LPR.Plugin.Resources.Strings.TestSettingsWindowStatusStoppedByServer);
                        return;
                    }

                    // The two-second hang time lets the server hold the call open while it waits
                    // for plates, which paces the loop. The source's plate lists are sent with
                    // each request.
                    TestPreviewGetDetectedLicensePlatesResp detectedLicensePlatesResp = client.TestPreviewGetDetectedLicensePlates(_lprServerId, new TestPreviewGetDetectedLicensePlatesParams()
                                                                                                                                      {
                                                                                                                                          TestPreviewId = testPreviewStartResp.TestPreviewId,
                                                                                                                                          CallHangTime = TimeSpan.FromSeconds(2),
                                                                                                                                          LicensePlateLists = _videoSourceItem.LicensePlateLists,
                                                                                                                                          ManagementServerId = VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.Id
                                                                                                                                      });

                    // A null or empty result adds nothing and skips the limit check.
                    if (detectedLicensePlatesResp.DetectedLicensePlates != null && detectedLicensePlatesResp.DetectedLicensePlates.Length > 0)
                    {
                        int detectedLicensePlatesCount = AddDetectedLicensePlatesThreadSafe(detectedLicensePlatesResp.DetectedLicensePlates);
                        if (detectedLicensePlatesCount >= MAX_DETECTED_LICENSE_PLATE_COUNT)
                        {
                            SetStatusThreadSafe(VideoOS.LPR.Plugin.Resources.Strings.TestSettingsWindowStatusMaxLicensePlatesDetected);
                            break;
                        }
                    }

                    // Checked at the end of each pass, so the real run can exceed five minutes by
                    // up to one pass.
                    if (DateTime.UtcNow >= stopTime)
                    {
                        SetStatusThreadSafe(VideoOS.LPR.Plugin.Resources.Strings.TestSettingsWindowStatusMaxRunTime);
                        break;
                    }
                }
            }
            catch (ServiceFaultException ex)
            {
                // Service faults become a localized status. Exceptions of other types are not
                // caught here; the finally block still runs before they leave the thread.
                SetStatusThreadSafe(GetErrorString(ex.ErrorCode));
            }
            finally
            {
                // The stop is sent only when a start response was received. A fault during the
                // stop is caught so that it does not escape the thread.
                if (client != null && testPreviewStartResp != null)
                {
                    try
                    {
                        client.TestPreviewStop(_lprServerId, new TestPreviewStopParams() { TestPreviewId = testPreviewStartResp.TestPreviewId, ManagementServerId = VideoOS.Platform.EnvironmentManager.Instance.CurrentSite.ServerId.Id});
                    }
                    catch (ServiceFaultException)
                    {
                        // Ignored - expected to fail if the server is not running or similar
                    }
                }
            }
        }

        /// <summary>
        /// Maps a service error code to display text. Codes without a case fall through to the
        /// unknown-error text.
        /// </summary>
        private static string GetErrorString(ErrorCode errorCode)
        {
            switch (errorCode)
            {
                case ErrorCode.AuthenticationError:
                    return Strings.ErrorCodeAuthenticationError;
                    
                case ErrorCode.EventServerCommunicationError:
                    return Strings.ErrorCodeEventServerCommunicationError;
                    
                case ErrorCode.EventServerNotRegistered:
                    return Strings.ErrorCodeEventServerNotRegistered;
                    
                case ErrorCode.ImageServerCommunicationError:
                    return Strings.ErrorCodeImageServerCommunicationError;
                    
                case ErrorCode.LPRServerCommunicationError:
                    return Strings.ErrorCodeLPRServerCommunicationError;
                    
                case ErrorCode.LPRServerNotRegistered:
                    return Strings.ErrorCodeLPRServerNotRegistered;
                    
                case ErrorCode.LPRServerRunningOnOtherSystem:
                    // This one code takes its text from the client resource strings instead of the
                    // plugin's Strings class.
                    return ClientResources.ClientStrings.ServiceStatusLPRServerRegisteredOnAnotherSystem;

            }

            return Strings.ErrorCodeUnknownError;
        }

        /// <summary>
        /// Set as the window's DataContext. Its setters run only on the UI thread, because the
        /// worker reaches it through the thread-safe helpers alone.
        /// </summary>
        private class Model : INotifyPropertyChanged
        {
            private string _status;
            private string _cameraName = string.Empty;
            private ObservableCollection<DetectedLicensePlate> _detectedLicensePlates = new ObservableCollection<DetectedLicensePlate>();

            public event PropertyChangedEventHandler PropertyChanged;
            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called from binding.")]
            public string Status
            {
                get { return _status; }
                set
                {
                    // Raising PropertyChanged only on a real change avoids refreshing the binding
                    // when the same running status is set on every poll.
                    if (_status != value)
                    {
                        _status = value;
                        NotifyPropertyChanged("Status");
                    }
                }
            }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called from binding.")]
            public string CameraName
            {
                get
                {
                    return _cameraName;
                }
                set
                {
                    if (_cameraName != value)
                    {
                        _cameraName = value;
                        NotifyPropertyChanged("CameraName");
                    }
                }
            }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Called from binding.")]
            public ObservableCollection<DetectedLicensePlate> DetectedLicensePlates
            {
                get
                {
                    // Plates are appended to this collection in place, so bindings see the
                    // additions through the ObservableCollection's own notifications, not through
                    // this setter.
                    return _detectedLicensePlates;
                }
                set
                {
                    if (_detectedLicensePlates != value)
                    {
                        _detectedLicensePlates = value;
                        NotifyPropertyChanged("DetectedLicensePlate");
                    }
                }
            }

            private void NotifyPropertyChanged(string propertyName)
            {
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }


    /// <summary>
    /// Multiplies by 100 for display and divides by 100 on the way back: 0.87f becomes 87f, and 87f
    /// becomes 0.87f.
    /// </summary>
    [ValueConversion(typeof(float), typeof(float))]
    public class PercentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed float; any other boxed type fails this cast.
            float v = (float)value;
            return v * 100f;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            float v = (float)value;
            return v / 100f;
        }
    }
}
