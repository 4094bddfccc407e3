/*
 * Adapts the VideoOS platform SDK to the host's IVideoPlayerPlugin contract. It logs in to a
 * recording server, lists that server's cameras, and drives one ImageViewerControl through live
 * view, playback, PTZ, snapshots and clip export. SetUserCredentials must run before any login,
 * because logins read and update the list it loads. ShowVideoPlayer must run before SetCameraAsync
 * and before the playback, PTZ and export calls, which all use the viewer it creates. Each
 * imported camera carries its server address in JSON metadata, which SetCameraAsync later uses to
 * find saved credentials. Exports run on a shared static exporter that a timer polls until the
 * export finishes, fails or is cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using Lanmerel.Keep.Windows.Contracts.VideoPlayer;
using Newtonsoft.Json;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK.Export;
using VideoOS.Platform.SDK.Platform;
using EnvironmentManager = VideoOS.Platform.EnvironmentManager;
using Item = VideoOS.Platform.Item;
using MKVExporter = VideoOS.Platform.SDK.Export.MKVExporter;
using Message = VideoOS.Platform.Messaging.Message;
using SDKEnvironment = VideoOS.Platform.SDK.Environment;

namespace Lanmerel.Keep.Windows.Plugins.Calbevia
{
    /// <summary>
    /// Exported through MEF as an IVideoPlayerPlugin, so the host composes it and uses the public
    /// parameterless constructor.
    /// </summary>
    [Export(typeof(IVideoPlayerPlugin))]
    public class CalbeviaPlugin : IVideoPlayerPlugin, IDisposable
    {
        #region Properties

        /// <summary>
        /// Static, so the SDK environments are initialized once per process, whichever plugin
        /// instance or entry point runs first.
        /// </summary>
        private static bool IsInitialized { get; set; }
        /// <summary>
        /// Set once the digital-PTZ message has been shown and never cleared, so each plugin
        /// instance shows that message at most once.
        /// </summary>
        private bool IsDigitalPtzErrorShown { get; set; }
        /// <summary>
        /// Tracks whether playback is running, so Rewind and Forward resend a play command only
        /// then; while paused they only store the new rate for the next Play.
        /// </summary>
        private bool IsPlaybackPlaying { get; set; }
        /// <summary>
        /// Becomes true at the first export progress above zero; EndExport uses it to decide
        /// whether a running export must be cancelled.
        /// </summary>
        private bool IsExporting { get; set; }
        private ImageViewerControl ImageViewerControl { get; set; }
        private ExportProgressDialog ExportProgressDialog { get; set; }
        private Window VideoPlayerWindow { get; set; }
        /// <summary>
        /// Shared result list that GetCameras clears and refills; callers get this same list, so a
        /// later call changes what they hold.
        /// </summary>
        private List<Item> Cameras { get; set; } = new();
        /// <summary>
        /// Signed speed: the sign gives the direction, and the magnitude (0.25, 0.5, 1, 2, 4, 8 or
        /// 16) is sent as Speed. Rewind and Forward never make it zero.
        /// </summary>
        private double PlaybackRate { get; set; } = 1;
        /// <summary>
        /// Playback command sent with the rate; Rewind and Forward keep it in step with the sign of
        /// PlaybackRate.
        /// </summary>
        private string PlayDirection { get; set; } = "PlayForward";
        private Camera SelectedCamera { get; set; }
        /// <summary>
        /// Time of the most recent recorded frame, updated by the viewer's
        /// RecordedImageReceivedEvent and returned by PlaybackPosition.
        /// </summary>
        private DateTime Position { get; set; }
        /// <summary>
        /// Range of the last Playback call, which ExportClip uses as the export period.
        /// </summary>
        private DateTime StartDate { get; set; }
        private DateTime EndDate { get; set; }
        /// <summary>
        /// Static, so at most one export runs across all plugin instances; non-null means an export
        /// is in use, and EndExport resets it to null.
        /// </summary>
        private static MKVExporter MkvExporter { get; set; }
        /// <summary>
        /// Polls export progress through ShowProgress while the progress dialog is open.
        /// </summary>
        private System.Windows.Forms.Timer ExportTimer { get; set; } = new System.Windows.Forms.Timer();
        /// <summary>
        /// Saved logins loaded by SetUserCredentials; LoginDialog updates an existing entry for a
        /// server address instead of adding a second one.
        /// </summary>
        private UserCredentials.RootObject UserCredentialsList { get; set; }
        /// <summary>
        /// Address of the last successful dialog login, written into the metadata of every camera
        /// imported afterwards.
        /// </summary>
        private string Server { get; set; }

        #endregion

        #region IVideoPlayerPlugin - Public Members

        public string PluginName
        {
            get
            {
                return "Calbevia";
            }
        }

        public PluginType PluginType
        {
            get
            {
                return PluginType.Video;
            }
        }

        #endregion

        #region IVideoPlayerPlugin - Public Events

        public event EventHandler<SaveUserCredentialsEventArgs> SaveUserCredentials;

        #endregion

        #region IVideoPlayerPlugin - Public Methods

        /// <summary>
        /// Runs synchronously and returns a completed task; if the login dialog is cancelled or the
        /// login fails, the result is null rather than an empty array.
        /// </summary>
        public Task<Camera[]> ImportCamerasAsync()
        {
            // Same one-time initialization as in ShowVideoPlayer, since either method may be
            // called first.
            if (!IsInitialized)
            {
                SDKEnvironment.Initialize();
                VideoOS.Platform.SDK.UI.Environment.Initialize();
                VideoOS.Platform.SDK.Export.Environment.Initialize();
                IsInitialized = true;
            }

            if (!LoginDialog())
            {
                return Task.FromResult<Camera[]>(null);
            }

            var cameras = GetCameras();

            // Each Camera takes the item's ObjectId as its Id, is marked PTZ only when the item
            // has a PTZ property equal to Yes, and gets the current server in its metadata;
            // results are sorted by name.
            return Task.FromResult(cameras.Select(x => new Camera
            {
                Id = x.FQID.ObjectId.ToString(),
                CommonName = x.Name,
                IsPTZ = x.Properties.Any(y => y.Key == "PTZ" && y.Value == "Yes"),
                Metadata = JsonConvert.SerializeObject(new Metadata
                {
                    Server = Server
                })
            }).OrderBy(x => x.CommonName).ToArray());
        }

        /// <summary>
        /// Walks every top-level configuration item and all its descendants, collecting cameras
        /// into the shared Cameras list.
        /// </summary>
        private IEnumerable<Item> GetCameras()
        {
            Cameras.Clear();

            foreach (var item in Configuration.Instance.GetItems(ItemHierarchy.Both))
            {
                GetCameraItems(item);
            }

            return Cameras;
        }

        private void GetCameraItems(Item item)
        {
            // Only non-folder camera items are kept, and the ObjectId check stops a camera reached
            // through more than one parent from being added twice; the walk still continues into
            // every child.
            if (item.FQID.Kind == Kind.Camera && item.FQID.FolderType == FolderType.No && Cameras.All(x => x.FQID.ObjectId != item.FQID.ObjectId))
            {
                Cameras.Add(item);
            }

            foreach (var child in item.GetChildren())
            {
                GetCameraItems(child);
            }
        }

        /// <summary>
        /// Both OK in the form and a successful Login are needed. The credentials are then added or
        /// updated under the server address, the whole list goes to the host through
        /// SaveUserCredentials for storage, and Server is set for the next import.
        /// </summary>
        private bool LoginDialog()
        {
            var login = new Login();
            // ShowDialog returns a nullable bool, so only an explicit true counts, and Login is
            // skipped when the dialog is cancelled.
            if (login.ShowDialog() == true && Login(login.ServerAddress, login.Authentication, login.Username, login.Password))
            {
                // Server addresses are compared as exact strings.
                var existing = UserCredentialsList.UserCredentials.FirstOrDefault(x => x.Server == login.ServerAddress);
                if (existing == null)
                {
                    UserCredentialsList.UserCredentials.Add(new UserCredentials
                    {
                        Server = login.ServerAddress,
                        Authentication = login.Authentication,
                        Username = login.Username,
                        Password = login.Password
                    });
                }
                else
                {
                    existing.Authentication = login.Authentication;
                    existing.Username = login.Username;
                    existing.Password = login.Password;
                }

                SaveUserCredentials?.Invoke(this, new SaveUserCredentialsEventArgs
                {
                    UserCredentials = UserCredentialsList
                });

                Server = login.ServerAddress;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Connects only when the SDK is not already connected to that URI, so a repeat call with
        /// the same address just returns true. Any exception, including a malformed address
        /// rejected by Uri, shows a message and returns false.
        /// </summary>
        private bool Login(string server, string authentication, string username, string password)
        {
            try
            {
                Uri uri = new Uri(server);

                if (!VideoOS.Platform.SDK.Environment.IsServerConnected(uri))
                {
                    // Maps the stored authentication label to the current Windows user or to a
                    // Negotiate or Basic credential cache; any other label gives null, so no
                    // server is added before Login is called.
                    var credentials = authentication switch
                    {
                        "Windows authentication (current user)" => (ICredentials)CredentialCache.DefaultNetworkCredentials,
                        "Windows authentication" => Util.BuildCredentialCache(uri, username, password, "Negotiate"),
                        "Basic authentication" => Util.BuildCredentialCache(uri, username, password, "Basic"),
                        _ => null,
                    };

                    // The two type checks pick the AddServer overload that matches the credential
                    // object's type.
                    if (credentials is NetworkCredential)
                    {
                        VideoOS.Platform.SDK.Environment.AddServer(uri, (NetworkCredential)credentials);
                    }

                    if (credentials is CredentialCache)
                    {
                        VideoOS.Platform.SDK.Environment.AddServer(uri, (CredentialCache)credentials);
                    }

                    VideoOS.Platform.SDK.Environment.Login(uri);
                }

                return true;
            }
            catch
            {
                System.Windows.MessageBox.Show("Unable to connect to the remote server. Please check the server address, username and password.");
            }

            return false;
        }

        /// <summary>
        /// A null argument gives an empty list; this must run before any login or SetCameraAsync,
        /// which read the list.
        /// </summary>
        public void SetUserCredentials(string userCredentials)
        {
            UserCredentialsList = userCredentials != null ? JsonConvert.DeserializeObject<UserCredentials.RootObject>(userCredentials) : new UserCredentials.RootObject();
        }

        /// <summary>
        /// Expects a WindowsFormsHost and puts a new viewer in it. Each viewer gets its own
        /// playback controller, so mode and playback messages addressed to it affect only this
        /// viewer.
        /// </summary>
        public void ShowVideoPlayer(object videoPlayerContainer)
        {
            if (!IsInitialized)
            {
                SDKEnvironment.Initialize();
                VideoOS.Platform.SDK.UI.Environment.Initialize();
                VideoOS.Platform.SDK.Export.Environment.Initialize();
                IsInitialized = true;
            }

            ImageViewerControl = ClientControl.Instance.GenerateImageViewerControl();
            ImageViewerControl.PlaybackControllerFQID = ClientControl.Instance.GeneratePlaybackController();
            ImageViewerControl.EnableVisibleHeader = false;
            ImageViewerControl.MaintainImageAspectRatio = false;
            ImageViewerControl.EnableDigitalZoom = true;
            // Keeps the timestamp of each recorded frame so PlaybackPosition can report where
            // playback is.
            ImageViewerControl.RecordedImageReceivedEvent += new RecordedImageReceivedHandler((sender, e) =>
            {
                Position = e.DateTime;
            });
            // Clicks on the viewer go to the host as VideoPlayerMouseUp, together with the
            // currently selected camera.
            ImageViewerControl.ClickEvent += new EventHandler((sender, e) =>
            {
                VideoPlayerMouseUp?.Invoke(this, new VideoPlayerMouseUpEventArgs
                {
                    SelectedCamera = SelectedCamera
                });
            });

            ((System.Windows.Forms.Integration.WindowsFormsHost)videoPlayerContainer).Child = ImageViewerControl;
            // The nearest WPF Window above the host becomes the owner of the export progress
            // dialog.
            VideoPlayerWindow = Extensions.FindVisualParent<Window>((System.Windows.Forms.Integration.WindowsFormsHost)videoPlayerContainer);
        }

        /// <summary>
        /// Looks up saved credentials for the server in the camera's metadata. If there are none,
        /// the login dialog is shown and the lookup repeated, so logging in to a different server
        /// leaves the camera unconnected. With saved credentials it logs in again, which does
        /// nothing if already connected.
        /// </summary>
        public Task SetCameraAsync(Camera camera)
        {
            var cameraItem = JsonConvert.DeserializeObject<Metadata>(camera.Metadata);

            var credentials = UserCredentialsList.UserCredentials.SingleOrDefault(x => x.Server == cameraItem.Server);
            if (credentials == null)
            {
                if (LoginDialog())
                {
                    credentials = UserCredentialsList.UserCredentials.SingleOrDefault(x => x.Server == cameraItem.Server);
                }
            }
            else
            {
                Login(credentials.Server, credentials.Authentication, credentials.Username, credentials.Password);
            }

            if (credentials != null)
            {
                try
                {
                    // Matches the camera by its ObjectId string; if no item matches, CameraFQID is
                    // null when Initialize and Connect run.
                    var item = GetCameras().SingleOrDefault(x => x.FQID.ObjectId.ToString() == camera.Id);
                    ImageViewerControl.CameraFQID = item?.FQID;
                    ImageViewerControl.Initialize();
                    ImageViewerControl.Connect();
                    // Updated only after Connect returns, so a failure keeps the previous
                    // selection.
                    SelectedCamera = camera;
                }
                catch (Exception)
                {
                    // Don't allow any exceptions thrown while initializing the video player resulting in a crash.
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Switching to live turns digital zoom off, which PanTilt and Zoom read as the signal to
        /// send physical PTZ commands.
        /// </summary>
        public void Live()
        {
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.ModeChangeCommand, Mode.ClientLive), ImageViewerControl.PlaybackControllerFQID);
            ImageViewerControl.EnableDigitalZoom = false;
        }

        /// <summary>
        /// Switches to playback, jumps to the start time in UTC and plays. The range is kept for
        /// ExportClip, and turning digital zoom back on makes PanTilt and Zoom show a one-time
        /// message instead of moving the camera.
        /// </summary>
        public void Playback(DateTime startDate, DateTime endDate)
        {
            EnvironmentManager.Instance.SendMessage(new Message(MessageId.System.ModeChangeCommand, Mode.ClientPlayback), ImageViewerControl.PlaybackControllerFQID);
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData
            {
                Command = "Goto",
                DateTime = startDate.ToUniversalTime()
            }), ImageViewerControl.PlaybackControllerFQID);
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData
            {
                Command = "Play"
            }), ImageViewerControl.PlaybackControllerFQID);

            StartDate = startDate;
            EndDate = endDate;
            IsPlaybackPlaying = true;
            ImageViewerControl.EnableDigitalZoom = true;
        }

        public DateTime PlaybackPosition()
        {
            return Position;
        }

        /// <summary>
        /// Positions are sent in UTC, like the playback start.
        /// </summary>
        public void Seek(DateTime position)
        {
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData
            {
                Command = "Goto",
                DateTime = position.ToUniversalTime()
            }), ImageViewerControl.PlaybackControllerFQID);
        }

        /// <summary>
        /// Resumes with the stored direction and rate, so speed changes made while paused take
        /// effect here.
        /// </summary>
        public void Play()
        {
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData
            {
                Command = PlayDirection,
                Speed = Math.Abs(PlaybackRate)
            }), ImageViewerControl.PlaybackControllerFQID);
            IsPlaybackPlaying = true;
        }

        /// <summary>
        /// PlayStop halts playback; the rate and direction are kept for the next Play.
        /// </summary>
        public void Pause()
        {
            EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData
            {
                Command = "PlayStop"
            }), ImageViewerControl.PlaybackControllerFQID);
            IsPlaybackPlaying = false;
        }

        /// <summary>
        /// Steps the signed rate one notch toward reverse and stops at -16. Example from 1: 0.5,
        /// 0.25, then -0.25 (reverse starts at the same magnitude), then -0.5, -1 and so on to -16,
        /// after which calls return -16 unchanged.
        /// </summary>
        public double Rewind()
        {
            if (PlaybackRate > -16)
            {
                // Rates below 0.5 are 0.25 or already reverse, so the step goes to or stays on the
                // reverse side; 0.5 and above are halved going forward.
                if (PlaybackRate < 0.5)
                {
                    PlayDirection = "PlayReverse";
                    // 0.25 flips directly to -0.25, while a reverse rate doubles in magnitude, for
                    // example -0.5 becomes -1.
                    PlaybackRate = PlaybackRate == 0.25 ? -0.25 : -Math.Abs(PlaybackRate * 2);
                    if (IsPlaybackPlaying)
                    {
                        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData
                        {
                            Command = PlayDirection,
                            Speed = Math.Abs(PlaybackRate)
                        }), ImageViewerControl.PlaybackControllerFQID);
                    }
                }
                else
                {
                    PlayDirection = "PlayForward";
                    PlaybackRate /= 2;
                    if (IsPlaybackPlaying)
                    {
                        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData
                        {
                            Command = PlayDirection,
                            Speed = Math.Abs(PlaybackRate)
                        }), ImageViewerControl.PlaybackControllerFQID);
                    }
                }
            }

            return PlaybackRate;
        }

        /// <summary>
        /// Mirror of Rewind, stepping toward fast forward and stopping at 16. Example from -16: -8,
        /// -4, -2, -1, -0.5, -0.25, then 0.25, 0.5, 1, 2 and so on up to 16.
        /// </summary>
        public double Forward()
        {
            if (PlaybackRate < 16)
            {
                // Rates above -0.5 are -0.25 or forward, so the step goes to or stays on the
                // forward side; -0.5 and below are halved in reverse, for example -0.5 becomes
                // -0.25.
                if (PlaybackRate > -0.5)
                {
                    PlayDirection = "PlayForward";
                    PlaybackRate = PlaybackRate == -0.25 ? 0.25 : PlaybackRate * 2;
                    if (IsPlaybackPlaying)
                    {
                        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData
                        {
                            Command = PlayDirection,
                            Speed = Math.Abs(PlaybackRate)
                        }), ImageViewerControl.PlaybackControllerFQID);
                    }
                }
                else
                {
                    PlayDirection = "PlayReverse";
                    PlaybackRate = -Math.Abs(PlaybackRate / 2);
                    if (IsPlaybackPlaying)
                    {
                        EnvironmentManager.Instance.SendMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData
                        {
                            Command = PlayDirection,
                            Speed = Math.Abs(PlaybackRate)
                        }), ImageViewerControl.PlaybackControllerFQID);
                    }
                }
            }

            return PlaybackRate;
        }

        public event EventHandler<VideoPlayerMouseUpEventArgs> VideoPlayerMouseUp;

        /// <summary>
        /// Encodes the frame currently shown in the viewer as PNG and returns its bytes.
        /// </summary>
        public byte[] TakeSnapshot()
        {
            using (var stream = new MemoryStream())
            {
                ImageViewerControl.GetCurrentDisplayedImageAsBitmap().Save(stream, System.Drawing.Imaging.ImageFormat.Png);

                return stream.ToArray();
            }
        }

        /// <summary>
        /// Exports the selected camera over the last Playback range to the given path. While
        /// MkvExporter is set, a message is shown instead of starting. On a successful start, a
        /// dialog owned by the player window opens and the timer polls progress. Closing that
        /// dialog, by the user or by ShowProgress, ends the export. A refused start or a
        /// DRARIVELException goes straight to EndExport, which frees the slot.
        /// </summary>
        public void ExportClip(string fileName)
        {
            if (MkvExporter == null)
            {
                MkvExporter = new MKVExporter
                {
                    Path = Path.GetDirectoryName(fileName),
                    Filename = Path.GetFileName(fileName),
                    CameraList = new List<Item>
                    {
                        GetCameras().SingleOrDefault(x => x.FQID.ObjectId.ToString() == SelectedCamera.Id)
                    }
                };

                MkvExporter.Init();

                try
                {
                    if (MkvExporter.StartExport(StartDate.ToUniversalTime(), EndDate.ToUniversalTime()))
                    {
                        ExportProgressDialog = new ExportProgressDialog
                        {
                            Owner = VideoPlayerWindow
                        };

                        ExportProgressDialog.Closed += new EventHandler((sender, e) =>
                        {
                            EndExport();
                        });

                        ExportProgressDialog.Show();

                        ExportTimer.Tick += new EventHandler(ShowProgress);
                        ExportTimer.Start();
                    }
                    else
                    {
                        EndExport();
                    }
                }
                catch (DRARIVELException e)
                {
                    System.Windows.MessageBox.Show(e.Message);

                    EndExport();
                }
            }
            else
            {
                System.Windows.MessageBox.Show("Export is currently in use. Please wait or cancel the current export to begin a new export.");
            }
        }

        /// <summary>
        /// Runs on each timer tick and copies progress to the dialog. The dialog closes once a
        /// started export reaches 100, or as soon as LastError is above zero, because &amp;&amp;
        /// binds tighter than ||.
        /// </summary>
        private void ShowProgress(object sender, EventArgs e)
        {
            if (MkvExporter != null)
            {
                ExportProgressDialog.ProgressBar.Value = MkvExporter.Progress;

                if (MkvExporter.Progress > 0)
                {
                    IsExporting = true;
                }

                if (IsExporting && MkvExporter.Progress >= 100 || MkvExporter.LastError > 0)
                {
                    // Cleared before Close, so the Closed handler's EndExport finishes the export
                    // without cancelling it.
                    IsExporting = false;
                    ExportTimer.Stop();
                    ExportProgressDialog.Close();
                }
            }
        }

        /// <summary>
        /// Cancels only an export still marked as running, then ends and closes the exporter and
        /// clears the static slot so ExportClip can start again; once the slot is null, further
        /// calls do nothing.
        /// </summary>
        private void EndExport()
        {
            if (MkvExporter != null)
            {
                if (IsExporting)
                {
                    MkvExporter.Cancel();
                    IsExporting = false;
                }

                MkvExporter.EndExport();
                MkvExporter.Close();
                MkvExporter = null;
            }
        }

        /// <summary>
        /// Sends continuous PTZ moves to the camera only in live mode, where digital zoom is off,
        /// and Center sends nothing. In playback the first non-Center request shows a message once
        /// per instance.
        /// </summary>
        public void PanTilt(PanTiltType panTilt)
        {
            if (!ImageViewerControl.EnableDigitalZoom)
            {
                switch (panTilt)
                {
                    case PanTiltType.Center:
                        break;
                    case PanTiltType.TopLeft:
                        EnvironmentManager.Instance.SendMessage(new Message("Control.PTZMoveCommand", "UpLeft"), ImageViewerControl.CameraFQID);
                        break;
                    case PanTiltType.Up:
                        EnvironmentManager.Instance.SendMessage(new Message("Control.PTZMoveCommand", "Up"), ImageViewerControl.CameraFQID);
                        break;
                    case PanTiltType.TopRight:
                        EnvironmentManager.Instance.SendMessage(new Message("Control.PTZMoveCommand", "UpRight"), ImageViewerControl.CameraFQID);
                        break;
                    case PanTiltType.Right:
                        EnvironmentManager.Instance.SendMessage(new Message("Control.PTZMoveCommand", "Right"), ImageViewerControl.CameraFQID);
                        break;
                    case PanTiltType.BottomRight:
                        EnvironmentManager.Instance.SendMessage(new Message("Control.PTZMoveCommand", "DownRight"), ImageViewerControl.CameraFQID);
                        break;
                    case PanTiltType.Down:
                        EnvironmentManager.Instance.SendMessage(new Message("Control.PTZMoveCommand", "Down"), ImageViewerControl.CameraFQID);
                        break;
                    case PanTiltType.BottomLeft:
                        EnvironmentManager.Instance.SendMessage(new Message("Control.PTZMoveCommand", "DownLeft"), ImageViewerControl.CameraFQID);
                        break;
                    case PanTiltType.Left:
                        EnvironmentManager.Instance.SendMessage(new Message("Control.PTZMoveCommand", "Left"), ImageViewerControl.CameraFQID);
                        break;
                }
            }
            else
            {
                if (!IsDigitalPtzErrorShown && panTilt != PanTiltType.Center)
                {
                    IsDigitalPtzErrorShown = true;
                    System.Windows.MessageBox.Show("Calbevia cameras only support mouse controls for digital PTZ while in playback mode.");
                }
            }
        }

        /// <summary>
        /// Same mode rule as PanTilt: In and Out move the camera's zoom in live mode, Stop sends
        /// nothing, and in playback only the single message is shown.
        /// </summary>
        public void Zoom(ZoomType zoom)
        {
            if (!ImageViewerControl.EnableDigitalZoom)
            {
                switch (zoom)
                {
                    case ZoomType.Stop:
                        break;
                    case ZoomType.In:
                        EnvironmentManager.Instance.SendMessage(new Message("Control.PTZMoveCommand", "ZoomIn"), ImageViewerControl.CameraFQID);
                        break;
                    case ZoomType.Out:
                        EnvironmentManager.Instance.SendMessage(new Message("Control.PTZMoveCommand", "ZoomOut"), ImageViewerControl.CameraFQID);
                        break;
                }
            }
            else
            {
                if (!IsDigitalPtzErrorShown && zoom != ZoomType.Stop)
                {
                    IsDigitalPtzErrorShown = true;
                    System.Windows.MessageBox.Show("Calbevia cameras only support mouse controls for digital PTZ while in playback mode.");
                }
            }
        }

        /// <summary>
        /// Closing the progress dialog while an export runs raises its Closed handler, which
        /// cancels and ends the export through EndExport.
        /// </summary>
        public void Disconnect()
        {
            ImageViewerControl.Disconnect();
            ImageViewerControl.Close();
            if (IsExporting)
            {
                ExportProgressDialog.Close();
            }
        }

        #endregion

        #region IDisposable - Public Methods

        /// <summary>
        /// Disposes only the viewer created by ShowVideoPlayer.
        /// </summary>
        public void Dispose()
        {
            ImageViewerControl.Dispose();
        }

        #endregion

        #region IVideoPlayerPlugin - Public Constructors

        public CalbeviaPlugin()
        {
        }

        #endregion
    }
}
