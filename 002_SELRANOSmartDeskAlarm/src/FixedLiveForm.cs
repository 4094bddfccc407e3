/*
 * Shows a floating window of live camera viewers. Each pick in a drop-down of cameras from the
 * current servers adds a viewer, and viewers removed from the video panel are torn down. Two lists
 * are kept in mirrored order: _ImageViewerControlList holds viewers newest first, and
 * lastShownItems holds camera ids oldest first. The removal handler depends on that mirroring.
 * After the form is shown, saved ids are restored on the UI thread and a one-second timer then
 * makes the window topmost. Position, size, name and viewer changes raise PropertiesChangedEvent
 * so an owner can re-read GetConfigurationNode. Moving the mouse near the top edge reveals the
 * header panels, and a timer hides them again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SELRANO.SmartDesk.Alarm.Util;
using SELRANO.Calbevia.UI.CustomControl;
using VideoOS.Platform.Client;
using VideoOS.Platform;
using System.Xml;
using System.Threading;
using VideoOS.Platform.Messaging;

namespace SELRANO.SmartDesk.Alarm
{
    public partial class FixedLiveForm : CustomForm
    {
        /// <summary>
        /// Each event is raised with this form as sender and empty arguments, and only when a
        /// handler is attached.
        /// </summary>
        public event EventHandler PropertiesChangedEvent;
        public event EventHandler FormClosedAndDeletedEvent;
        public event EventHandler FormMinimizedEvent;


        /// <summary>
        /// Newest first, because addNewImageViewer inserts every new viewer at index 0.
        /// </summary>
        List<ImageViewerControl> _ImageViewerControlList;
        Guid _LiveFormId = Guid.Empty;
        ImageViewerControl _SelectedImageViewerControl;
        Item _selectedItem;
        SmartDeskForm _smartDeskForm;
        /// <summary>
        /// Set only when the constructor generates a new id, so that Shown raises
        /// PropertiesChangedEvent once to report the new form.
        /// </summary>
        public bool needSendUpdate = false;

        /// <summary>
        /// Camera object ids in the order they were added, which is the reverse of
        /// _ImageViewerControlList.
        /// </summary>
        List<Guid> lastShownItems = new List<Guid>();
        string formName = "Live";
        bool digitalZoomEnabled = true;
        /// <summary>
        /// Created by the first addNewImageViewer call and then shared by every viewer of this
        /// form.
        /// </summary>
        FQID _playbackControllerFQID;
        public FixedLiveForm(SmartDeskForm smartDeskForm, Guid formId, System.Drawing.Point location, System.Drawing.Size size, List<Guid> lastShown, String name)
        {
            

            formName = name;

            _smartDeskForm = smartDeskForm;
            InitializeComponent();
            SetTitleText = formName;
            _ImageViewerControlList = new List<ImageViewerControl>();

            _PanelVideo.ControlRemoved += new ControlEventHandler(_PanelVideo_ControlRemoved);
            _PanelVideo.comboPresetSelectionChanged += _PanelVideo_comboPresetSelectionChanged;

            LocationChanged += FixedLiveForm_LocationChanged;
            SizeChanged += FixedLiveForm_SizeChanged;
            CloseButtonClickedEvent += FixedLiveForm_CloseButtonClickedEvent;
            HideOrShowEventChanged += FixedLiveForm_HideOrShowEvent;
            GlobalMouseHandler.MouseMovedEvent += GlobalMouseHandler_MouseMovedEvent;

            // A location of exactly (0,0) counts as no saved position, and the form keeps its
            // current Location.
            if (location.X == 0 && location.Y == 0)
            {
                location = Location;
            }
            // A size of 0 by 0 likewise keeps the form's own Size.
            if (size.Width == 0 && size.Height == 0)
            {
                size = Size;
            }
            if (lastShown.Count > 0)
            {
                // The caller's list becomes the working list without copying, so later additions
                // and removals also show in the caller's list.
                lastShownItems = lastShown;
            }
            // An empty id marks a new form: a fresh id is generated and needSendUpdate makes Shown
            // report it.
            if (formId.Equals(Guid.Empty))
            {
                _LiveFormId = Guid.NewGuid();
                needSendUpdate = true;
            }
            else
            {
                _LiveFormId = formId;
            }

            // A saved location is applied only if locationIsOnAScreen accepts it; otherwise the
            // current Location stays.
            if (_smartDeskForm.locationIsOnAScreen(location))
            {
                Location = location;
            }
            
            Size = size;
            IsShown = true;

        }

        /// <summary>
        /// The sender is the chosen preset Item, and a TriggerCommand message is sent addressed to
        /// that preset's FQID.
        /// </summary>
        private void _PanelVideo_comboPresetSelectionChanged(object sender, EventArgs e)
        {
            Item c = sender as Item;
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.TriggerCommand), c.FQID);
        }

        void FixedLiveForm_HideOrShowEvent(object sender, EventArgs e)
        {
            if (FormMinimizedEvent != null)
            {
                FormMinimizedEvent.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Builds a fixed_live_form element with id, name, position and size attributes, plus one
        /// camera child per id in lastShownItems, e.g. &lt;fixed_live_form formid=".." name="Live"
        /// locX="10" locY="20" width="429" height="339"&gt;&lt;camera
        /// id=".."/&gt;&lt;/fixed_live_form&gt;. The element belongs to a fresh XmlDocument, so it
        /// must be imported before it is appended to another document.
        /// </summary>
        public XmlNode GetConfigurationNode
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                XmlElement element = doc.CreateElement("fixed_live_form");
                element.SetAttribute("formid", _LiveFormId.ToString());
                element.SetAttribute("name", formName.ToString());
                element.SetAttribute("locX", Location.X.ToString());
                element.SetAttribute("locY", Location.Y.ToString());
                element.SetAttribute("width", Size.Width.ToString());
                element.SetAttribute("height", Size.Height.ToString());

                foreach (Guid g in lastShownItems)
                {
                    XmlElement camelement = doc.CreateElement("camera");
                    camelement.SetAttribute("id", g.ToString());
                    element.AppendChild(camelement);
                }

                doc.AppendChild(element);
                return element;
            }
        }

        void FixedLiveForm_SizeChanged(object sender, EventArgs e)
        {
            if (PropertiesChangedEvent != null)
            {
                PropertiesChangedEvent.Invoke(this, new EventArgs());
            }
        }

        void FixedLiveForm_LocationChanged(object sender, EventArgs e)
        {
            if (PropertiesChangedEvent != null)
            {
                PropertiesChangedEvent.Invoke(this, new EventArgs());
            }
        }

        void FixedLiveForm_CloseButtonClickedEvent(object sender, EventArgs e)
        {
            if (FormClosedAndDeletedEvent != null)
            {
                FormClosedAndDeletedEvent.Invoke(this, new EventArgs());
            }
        }



        /// <summary>
        /// Clearing first keeps repeated calls from duplicating entries; cameras are then listed
        /// sorted by name.
        /// </summary>
        private void loadComboBox()
        {
            _camerasComboBox.Items.Clear();
            List<Item> cameras = _smartDeskForm.getAllCamerasFromCurrentServers();
            cameras.Sort((x, y) => x.Name.CompareTo(y.Name));
            foreach (Item c in cameras)
            {
                _camerasComboBox.Items.Add(c);
            }
        }

        /// <summary>
        /// The worker thread does no camera work itself: initializeConnection immediately marshals
        /// back to the UI thread. The hide timer is started so the panels disappear if the mouse
        /// never moves.
        /// </summary>
        private void FixedLiveForm_Shown(object sender, EventArgs e)
        {

            if (needSendUpdate && PropertiesChangedEvent != null)
            {
                PropertiesChangedEvent.Invoke(this, new EventArgs());
            }

            Thread InitializedFormThread = new Thread(new ThreadStart(initializeConnection));
            InitializedFormThread.Start();

            resetHidePanelsTimer();
        }

        /// <summary>
        /// When called from the worker thread, it re-enters itself through Invoke, which blocks
        /// that thread until the UI thread has filled the combo box and created the viewers.
        /// </summary>
        void initializeConnection()
        {
            if (this.InvokeRequired)
            {
                initializeConnectionDelegate method = new initializeConnectionDelegate(initializeConnection);
                this.Invoke(method);
            }
            else
            {
                loadComboBox();
                _selectedItem = null;
                // The loop walks a ToList copy because ids that match no camera are removed from
                // lastShownItems while iterating.
                if (lastShownItems.Count > 0)
                {
                    // Restores viewers in saved order. Ids that match no current camera are
                    // dropped from the list, and after the first match the inner loop stops.
                    foreach (Guid g in lastShownItems.ToList())
                    {
                        bool found = false;
                        foreach (Item c in _camerasComboBox.Items)
                        {
                            // Ids are matched by comparing their string forms against each
                            // camera's ObjectId.
                            if (c.FQID.ObjectId.ToString().Equals(g.ToString()))
                            {
                                _selectedItem = c;
                                addNewImageViewer(c);
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            lastShownItems.Remove(g);
                        }
                    }
                }

                // A one-shot timer: InitializedElapsed disables and disposes it on its first tick.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Tick += InitializedElapsed;
                timer.Interval = 1000;
                timer.Start();

            }
        }

        void InitializedElapsed(object sender, EventArgs e)
        {
            // Runs one second after restoring, so the window is raised after the viewers have been
            // added.
            setOnTop();

            (sender as System.Windows.Forms.Timer).Enabled = false;
            (sender as System.Windows.Forms.Timer).Dispose();
        }


        void _PanelVideo_ControlRemoved(object sender, ControlEventArgs e)
        {

            // The removed child's Tag is read as a list whose first element is the viewer it
            // wraps.
            ImageViewerControl _viewer = (e.Control.Tag as List<object>)[0] as ImageViewerControl;

            try
            {
                // Maps the viewer's position to its id in the mirrored lastShownItems. With
                // viewers [C,B,A] and ids [A,B,C], removing B, found at position 1, gives i = 2 -
                // 1 = 1, which is B's id. If the viewer is not found, i ends at -1, RemoveAt
                // throws and the empty catch swallows it.
                int i = _ImageViewerControlList.Count - 1;
                foreach (ImageViewerControl iv in _ImageViewerControlList)
                {
                    if (iv == _viewer)
                    {
                        break;
                    }
                    i--;
                }
                lastShownItems.RemoveAt(i);
            }
            catch (Exception)
            {
            }

            _ImageViewerControlList.Remove(_viewer);
            if (_SelectedImageViewerControl == _viewer)
            {
                // A removed selection falls back to the newest remaining viewer, or to none.
                if (_ImageViewerControlList.Count > 0)
                {
                    _SelectedImageViewerControl = _ImageViewerControlList[0];
                }
                else
                {
                    _SelectedImageViewerControl = null;
                }
                updateImageViewerControlSelection();
            }
            // The viewer is disconnected and its handlers detached before Close, so no click or
            // wheel event reaches this form from a closed viewer.
            _viewer.Disconnect();
            _viewer.ClickEvent -= _SelectedImageViewerControl_ClickEvent;
            _viewer.MouseWheel -= _imageViewerControl1_MouseWheel;
            _viewer.Close();

            if (PropertiesChangedEvent != null)
            {
                PropertiesChangedEvent.Invoke(this, new EventArgs());
            }

        }


        /// <summary>
        /// Creates, configures and connects one viewer for the item and makes it the selection.
        /// Callers add the matching id to lastShownItems themselves.
        /// </summary>
        private void addNewImageViewer(Item item)
        {
            // All panel changes happen under a lock on _PanelVideo.
            lock (_PanelVideo)
            {


                _PanelVideo.SuspendLayout();

                // ClientControl is initialised here on first use, before it generates any viewer
                // or playback controller.
                if (!ClientControl.Instance.Initialized)
                {
                    ClientControl.Instance.Init();
                }



                ImageViewerControl imageViewerControl =
                    ClientControl.Instance.GenerateImageViewerControl();

                if (_playbackControllerFQID == null)
                {
                    _playbackControllerFQID = ClientControl.Instance.GeneratePlaybackController();
                }
                imageViewerControl.PlaybackControllerFQID = _playbackControllerFQID;


                _SelectedImageViewerControl = imageViewerControl;
                // Inserting at the front keeps the list in reverse order of lastShownItems, as
                // _PanelVideo_ControlRemoved requires.
                _ImageViewerControlList.Insert(0, imageViewerControl);

                _SelectedImageViewerControl.MaintainImageAspectRatio = true;
                _SelectedImageViewerControl.EnableVisibleLiveIndicator = false;
                _SelectedImageViewerControl.EnableVisibleTimeStamp = true;
                _SelectedImageViewerControl.EnableVisibleHeader = false;
                _SelectedImageViewerControl.EnableMousePtzEmbeddedHandler = true;
                _SelectedImageViewerControl.EnableScrollWheel = true;
                _SelectedImageViewerControl.EnableMouseControlledPtz = true;
                _SelectedImageViewerControl.EnableDigitalZoom = true;

                _SelectedImageViewerControl.ClickEvent += _SelectedImageViewerControl_ClickEvent;
                _SelectedImageViewerControl.MouseWheel += _imageViewerControl1_MouseWheel;

                _SelectedImageViewerControl.CameraFQID = item.FQID;
                _SelectedImageViewerControl.AdaptiveStreaming = true;
                _SelectedImageViewerControl.EnableBrowseMode = false;
               

                _SelectedImageViewerControl.Tag = item;
                // The camera's PTZ presets are passed to the panel along with the viewer.
                List<Item> l = _smartDeskForm.getPTZPresetList(item);
                object[] objs = l.ToArray();

                _PanelVideo.AddControl(_SelectedImageViewerControl, item.Name, false, false, objs);
              

                _PanelVideo.ResumeLayout();

                // The viewer is initialised after the layout resumes, and Connect runs only after
                // Initialize and the selection update.
                _SelectedImageViewerControl.Selected = true;
                _SelectedImageViewerControl.Initialize();
                updateImageViewerControlSelection();
                _SelectedImageViewerControl.Connect();

                if (PropertiesChangedEvent != null)
                {
                    PropertiesChangedEvent.Invoke(this, new EventArgs());
                }
            }

        }


        private void Instance_NewImageViewerControlEvent(ImageViewerAddOn imageViewerAddOn)
        {


        }

        /// <summary>
        /// Clicking a viewer makes it the selection, which also recalculates digital zoom for its
        /// camera.
        /// </summary>
        void _SelectedImageViewerControl_ClickEvent(object sender, EventArgs e)
        {
            _SelectedImageViewerControl = sender as ImageViewerControl;
            updateImageViewerControlSelection();
        }

        /// <summary>
        /// Only the selected viewer gets a border. _selectedItem follows the viewer's Tag.
        /// </summary>
        void updateImageViewerControlSelection()
        {


            foreach (ImageViewerControl imageViewerControl in _ImageViewerControlList)
            {
                imageViewerControl.BorderStyle = BorderStyle.None;
            }
            if (_SelectedImageViewerControl != null)
            {
                _SelectedImageViewerControl.BorderStyle = BorderStyle.FixedSingle;

                _selectedItem = _SelectedImageViewerControl.Tag as Item;


                _SelectedImageViewerControl.Selected = true;
                _SelectedImageViewerControl.Focus();
                // For example, a camera with 3 presets gives false: digital zoom is turned off and
                // the mouse wheel sends PTZ zoom commands instead.
                DigitalZoomEnabled = _smartDeskForm.getPTZPresetList(_selectedItem).Count == 0;
            }
            else
            {
                _selectedItem = null;
            }
        }

        /// <summary>
        /// The id is appended at the end while the viewer goes to the front, which keeps the two
        /// lists mirrored.
        /// </summary>
        private void _camerasComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Item item = (Item)_camerasComboBox.SelectedItem;
            lastShownItems.Add(item.FQID.ObjectId);
            addNewImageViewer(item);
        }

        /// <summary>
        /// The setter updates only the currently selected viewer; other viewers keep their own
        /// setting.
        /// </summary>
        bool DigitalZoomEnabled
        {
            get
            {
                return digitalZoomEnabled;
            }
            set
            {
                digitalZoomEnabled = value;
                if (_SelectedImageViewerControl != null)
                {
                    _SelectedImageViewerControl.EnableDigitalZoom = digitalZoomEnabled;
                }
            }
        }

        public Guid LiveFormId
        {
            get
            {
                return _LiveFormId;
            }
            // Unlike FormName, changing the id raises no PropertiesChangedEvent.
            set
            {
                _LiveFormId = value;
            }
        }

        public string FormName
        {
            get
            {
                return formName;
            }
            set
            {
                // The title is updated and PropertiesChangedEvent is raised so the new name can be
                // saved.
                formName = value;
                SetTitleText = formName;
                if (PropertiesChangedEvent != null)
                {
                    PropertiesChangedEvent.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Acts only while digital zoom is off. A positive Delta sends ZoomIn and a negative one
        /// sends ZoomOut to the selected camera; a Delta of 0 sends nothing.
        /// </summary>
        private void _imageViewerControl1_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!digitalZoomEnabled)
            {
                if (e.Delta > 0)
                {
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.PTZMoveCommand", "ZoomIn"), _selectedItem.FQID);
                }
                else if (e.Delta < 0)
                {
                    EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Control.PTZMoveCommand", "ZoomOut"), _selectedItem.FQID);
                }
            }

        }

        private void setOnTop()
        {
            // Marshals to the UI thread when called from another thread, then raises the window
            // and makes it topmost.
            if (this.InvokeRequired)
            {
                setTopMostDelegate method = new setTopMostDelegate(setOnTop);
                this.Invoke(method);
            }
            else
            {
                BringToFront();
                TopMost = true;
            }
        }

        void GlobalMouseHandler_MouseMovedEvent(object sender, MouseEventArgs e)
        {
            try
            {
                // The pointer is converted to client coordinates and checked against the form's
                // Width and Height. Only the top 50 pixels reveal the panels, but any movement
                // inside the form restarts the hide countdown.
                Point p = PointToClient(e.Location);
                if (p.Y > 0 && p.Y < Height && p.X > 0 && p.X < Width)
                {
                    if (p.Y < 50 && p.Y > 0)
                    {
                        _CameraSelectPanel.Visible = true;
                        TopPanel.Visible = true;


                    }
                    resetHidePanelsTimer();
                }
            }
            catch { }//no exception handling on purpose.
        }

        private delegate void setTopMostDelegate();

        /// <summary>
        /// Stop followed by Start restarts the full 3000 ms interval from the latest call,
        /// marshalled to the UI thread if needed.
        /// </summary>
        void resetHidePanelsTimer()
        {

            if (this.InvokeRequired)
            {
                resetHidePanelsTimerDelegate method = new resetHidePanelsTimerDelegate(resetHidePanelsTimer);
                this.Invoke(method);
            }
            else
            {
                _TimerHidePanels.Stop();
                _TimerHidePanels.Start();
            }
        }

        private delegate void resetHidePanelsTimerDelegate();

        private void _TimerHidePanels_Tick(object sender, EventArgs e)
        {
            // The timer is stopped so the panels hide once per reset; the animation runs only
            // while the panel is still visible.
            _TimerHidePanels.Stop();
            if (_CameraSelectPanel.Visible)
            {
                AnimateControl.AnimateToolPanelTop(_CameraSelectPanel);
                _CameraSelectPanel.Visible = false;
                TopPanel.Visible = false;
            }
        }

        private delegate void initializeConnectionDelegate();

        /// <summary>
        /// Playback always allows digital zoom and shows each viewer's header with its timestamp
        /// but without the camera name.
        /// </summary>
        internal void SetPlaybackMode()
        {
            DigitalZoomEnabled = true;
            foreach (ImageViewerControl imageViewerControl in _ImageViewerControlList)
            {
                imageViewerControl.EnableVisibleHeader = true;
                imageViewerControl.EnableVisibleCameraName = false;
                imageViewerControl.EnableVisibleTimeStamp = true;
            }
        }

        /// <summary>
        /// Each viewer's name label is restored from its Tag item, and the viewer is reconnected
        /// and switched back to live streaming.
        /// </summary>
        internal void SetLiveMode()
        {
            foreach (ImageViewerControl imageViewerControl in _ImageViewerControlList)
            {
                imageViewerControl.EnableVisibleHeader = false;
                imageViewerControl.EnableLiveStreamInformation = true;
                _PanelVideo.setNameText(imageViewerControl, (imageViewerControl.Tag as Item).Name);
                imageViewerControl.Connect();
                imageViewerControl.StartLive();
                
            }
        }
    }
}
