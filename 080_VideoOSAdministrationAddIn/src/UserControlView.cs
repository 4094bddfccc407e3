/*
 * Shows a video wall view layout and lets the user assign cameras to its tiles. View or layout XML
 * is parsed into tile rectangles on a 1000 by 1000 logical canvas. The panel is sized to the
 * monitor aspect ratio and the tiles are scaled into it. Tree nodes dropped on the control fill
 * consecutive tiles with cameras. Live frames from the application's live stream are routed to
 * tiles by device id, and registrations are replaced in one batch on layout apply, resize,
 * StartLive and StopLive. CreateViewXml writes the tile assignments back into the held view data.
 */
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Media;
using VideoOS.Common.SharedComponent;
using VideoOS.Management.VmoClient;
using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// View layout maintenance for video walls.
    /// </summary>
    public class UserControlView : UserControl
    {
        /// <summary>
        /// Tiles of the current layout, in view item order. The constructor creates an empty
        /// collection so this is never null, and each ApplySetupXml that parses successfully
        /// replaces it.
        /// </summary>
        private ViewLayoutRectangles guiLayout;
        private Panel pnlView;
        private IContainer components;
        /// <summary>
        /// Drives CalcCanvas: 4:3 and 16:9 letterbox the panel, and any other value lets the panel
        /// fill the control.
        /// </summary>
        private Management.VmoClient.AspectRatio _aspectRatio = VideoOS.Management.VmoClient.AspectRatio.Aspect4x3;

        /// <summary>
        /// Null after Clear, after empty XML, or after an unrecognised source type. A non-empty
        /// guiLayout is only built when this is non-null, which CreateViewXml relies on.
        /// </summary>
        private ViewData viewData;
        /// <summary>
        /// Result of the previous BatchRegister call, handed back on the next call; null before the
        /// first registration.
        /// </summary>
        private BatchResult[] _liveStreamRegistrations;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserControlView"/> class.
        /// </summary>
        public UserControlView()
        {
            // An empty layout built from null view data lets Clear, CalcLayout and the drag
            // handlers iterate before any XML is applied.
            guiLayout = new ViewLayoutRectangles(null, false);

            InitializeComponent();
        }

        /// <summary>
        /// Setup the view according to the layout in the xml block.
        /// </summary>
        /// <param name="sourceXml">xml</param>
        /// <param name="sourceType">sourceType</param>
        /// <param name="name">name - should really be part of the "sourceXml"</param>
        public void ApplySetupXml(string sourceXml, XmlSource sourceType, string name)
        {
            // Clearing first means empty or unrecognised input leaves the control blank with
            // viewData null.
            Clear();

            if (string.IsNullOrEmpty(sourceXml))
            {
                return;
            }

            // A Layout source builds view data from a layout definition plus the given name, and a
            // View source parses a complete view definition. Any other source leaves viewData
            // null, so nothing is shown.
            if (sourceType == XmlSource.Layout)
            {
                viewData = ViewHandling.CreateViewDataFromViewLayout(sourceXml, name);
            }
            else
            if (sourceType == XmlSource.View)
            {
                viewData = ViewData.CreateFromXMLDefinition(sourceXml);
            }

            if (viewData !=null)
            {
                // AllowDrop is passed as showText, so tiles show names and clear on double-click
                // only when the control accepts drops.
                guiLayout = new ViewLayoutRectangles(viewData, AllowDrop);
                ApplyLayout();
            }
        }

        /// <summary>
        /// Clear layout
        /// </summary>
        public void Clear()
        {
            pnlView.Controls.Clear();
            foreach (ViewItemRectangle rect in guiLayout)
            {
                rect.Dispose();
            }
            guiLayout.Clear();
            viewData = null;
        }

        /// <summary>
        /// Creates the XML of the current view layout.
        /// </summary>
        /// <returns></returns>
        public string CreateViewXml()
        {
            // An empty layout yields an empty string. Otherwise viewData is known to be set,
            // because tiles only exist after it was parsed.
            if (guiLayout.Count == 0)
            {
                return string.Empty;
            }

            foreach (ViewItemRectangle vitem in guiLayout)
            {
                ViewItemData viewItemData = null;
                // A tile with no device becomes an Empty item with the localized empty text, and
                // an assigned tile becomes a Camera item named by its text. Each call creates new
                // item ids.
                if (vitem.DeviceId == Guid.Empty)
                {
                    viewItemData = ViewHandling.CreateViewItem(ViewItemType.Empty, Guid.NewGuid(), Properties.AddInResources.VideoWallViewItemEmpty, Guid.Empty, string.Empty);
                }
                else
                {
                    viewItemData = ViewHandling.CreateViewItem(ViewItemType.Camera, Guid.NewGuid(), vitem.Text, vitem.DeviceId, vitem.Text);
                }
                // pos is the PositionNumber read from the layout, so each item overwrites the slot
                // it was built from.
                viewData.SetViewItemData(vitem.pos, viewItemData.PartialXML);
            }
            return viewData.GetFullXML();
        }

        /// <summary>
        /// Aspect ratio of the video wall monitor in the physical world.
        /// </summary>
        public VideoOS.Management.VmoClient.AspectRatio AspectRatio
        {
            get { return _aspectRatio; }
            set 
            { 
                _aspectRatio = value;
                // Setting the ratio resizes the panel and rescales the tiles at once.
                CalcLayout();
            }
        }

        /// <summary>
        /// Maps each tile from canvas units to panel pixels. Width and height are taken as the
        /// scaled far edge minus the scaled near edge, so neighbouring tiles share edges despite
        /// integer truncation. Example: panel width 400, tile x=500 and width 500 give nx=200 and
        /// width 1000*400/1000-200=200.
        /// </summary>
        private void CalcLayout()
        {
            // The panel is resized even when there are no tiles.
            CalcCanvas();
            if (guiLayout.Count == 0)
            {
                return;
            }
            Size size = pnlView.ClientSize;
            // Suspending layout batches all the bound changes into one layout pass.
            pnlView.SuspendLayout();
            foreach (ViewItemRectangle vitem in guiLayout)
            {
                // Calculate rectangles
                int nx = vitem.rect.Location.X * size.Width / guiLayout.Canvas.Width;
                int ny = vitem.rect.Location.Y * size.Height / guiLayout.Canvas.Height;
                vitem.label.SetBounds(nx, ny,
                    (vitem.rect.Location.X + vitem.rect.Size.Width) * size.Width / guiLayout.Canvas.Width - nx,
                    (vitem.rect.Location.Y + vitem.rect.Size.Height) * size.Height / guiLayout.Canvas.Height - ny);
            }
            pnlView.ResumeLayout();
        }

        /// <summary>
        /// Fits the panel inside the control at the chosen aspect ratio and centres it on the free
        /// axis. Example: an 800x300 control at 4:3 gives width=200 and height=100. Height limits,
        /// so nw=400, nh=300 and nx=(800-400)/2=200, placing the panel at (200,0,400,300).
        /// </summary>
        private void CalcCanvas()
        {
            double height = 0;
            double width = 0;
            double heightFactor = 0;
            double widthFactor = 0;

            if (AspectRatio == VideoOS.Management.VmoClient.AspectRatio.Aspect4x3)
            {
                widthFactor = 4;
                heightFactor = 3;
            }
            else
            if (AspectRatio == VideoOS.Management.VmoClient.AspectRatio.Aspect16x9)
            {
                widthFactor = 16;
                heightFactor = 9;
            }
            else
            {
                // Size of object is aspect ratio
                pnlView.Width = Width;
                pnlView.Height = Height;
                return;
            }

            width = Width / widthFactor;
            height = Height / heightFactor;

            if (width > height)
            {
                // width is closest
                int nw = (int)(height * widthFactor);
                int nh = (int)(height * heightFactor);

                int nx = 0;
                if (Width > nw)
                {
                    nx = (Width - nw) / 2;
                }

                // Bounds are only set when something differs, which avoids resize events on the
                // panel when nothing changed.
                if ((pnlView.Left != nx) | (pnlView.Top != 0) | (pnlView.Width != nw) | (pnlView.Height != nh))
                {
                    pnlView.SetBounds(nx, 0, nw, nh);
                }
            }
            else
            {
                // height is closest
                int nw = (int)(width * widthFactor);
                int nh = (int)(width * heightFactor);

                int ny = 0;
                if (Height > nh)
                {
                    ny = (Height - nh) / 2;
                }

                if ((pnlView.Left != 0) | (pnlView.Top != ny) | (pnlView.Width != nw) | (pnlView.Height != nh))
                {
                    pnlView.SetBounds(0, ny, nw, nh);
                }
            }
        }

        /// <summary>
        /// A drop is allowed when every selected node is a configuration device, a device group or
        /// a site tree node, and the layout has tiles. An empty selection passes if tiles exist.
        /// </summary>
        private bool OkToAddSelected(SelectedNodesCollection nodes)
        {
            foreach (UltraTreeNode node in nodes)
            {
                if (!(node.Tag is DeviceInfoTree) &&
                    !(node.Tag is DeviceGroupInfoTree) &&
                    !(node.Tag is SiteTreeNodeData))
                {
                    return false;
                }
            }
            return guiLayout.Count != 0;
        }

        /// <summary>
        /// Walks a site tree node depth-first and collects its cameras. Each non-camera node is
        /// expanded in the tree before its children are visited. Cameras found this way are not
        /// limited by any count.
        /// </summary>
        private void AddSiteTreeNodes(UltraTreeNode parentNode, ref List<DragDropDeviceInfo> cameras)
        {
            var siteTreeNodeData = parentNode.Tag as SiteTreeNodeData;
            if (siteTreeNodeData == null)
            {
                return;
            }
            if (siteTreeNodeData.NodeType == SiteTreeNodeType.Camera)
            {
                Guid deviceId = siteTreeNodeData.CameraDevice.Id;
                // The display name appends the management server name in brackets after the camera
                // name.
                string deviceName = string.Format(CultureInfo.CurrentCulture, "{0} [{1}]", siteTreeNodeData.CameraDevice.Name,
                    siteTreeNodeData.VmoClient.ManagementServer.Name);
                cameras.Add(new DragDropDeviceInfo(deviceId, deviceName));
            }
            else
            {
                parentNode.Expanded = true;
                foreach (UltraTreeNode childNode in parentNode.Nodes)
                {
                    AddSiteTreeNodes(childNode, ref cameras);
                }
            }            
        }

        /// <summary>
        /// Configuration devices and group members are gathered, cut to maxCount, and appended
        /// after the site tree cameras. The result can therefore exceed maxCount, and duplicates
        /// are kept. OnDragDrop stops assigning at the last tile.
        /// </summary>
        private DragDropDeviceInfo[] FindSelectedDevices(SelectedNodesCollection nodes, int maxCount)
        {
            List<Device> cameras = new List<Device>();
            List<DragDropDeviceInfo> ddCameras = new List<DragDropDeviceInfo>();
            foreach (UltraTreeNode node in nodes)
            {
                if (node.Tag is DeviceInfoTree)
                {
                    cameras.Add(((DeviceInfoTree)node.Tag).Device);
                }
                else
                if (node.Tag is DeviceGroupInfoTree)
                {
                    DeviceGroup deviceGroup = ((DeviceGroupInfoTree)node.Tag).DeviceGroup;
                    AddGroupDevicesToList(deviceGroup, ref cameras, maxCount);
                }
                else
                if (node.Tag is SiteTreeNodeData)
                {
                    AddSiteTreeNodes(node, ref ddCameras);
                }
            }
            // Example: maxCount 3 with 5 devices gives RemoveRange(3, 2), keeping the first three.
            if (cameras.Count > maxCount)
            {
                cameras.RemoveRange(maxCount, cameras.Count - maxCount);
            }

            foreach(Device cameraDevice in cameras)
            {
                ddCameras.Add(new DragDropDeviceInfo(cameraDevice.ID, cameraDevice.Name));
            }
            return ddCameras.ToArray();
        }

        /// <summary>
        /// Adds a group's direct devices in full, then descends into subgroups until the count
        /// reaches maxCount. The list can overshoot, and FindSelectedDevices trims it.
        /// </summary>
        private void AddGroupDevicesToList(DeviceGroup deviceGroup, ref List<Device> devices, int maxCount)
        {
            devices.AddRange(deviceGroup.Devices);
            foreach (DeviceGroup devGroup in deviceGroup.DeviceGroups)
            {
                if (devices.Count >= maxCount)
                {
                    break;
                }
                AddGroupDevicesToList(devGroup, ref devices, maxCount);
            }
        }

        /// <summary>
        /// Tiles are scaled before they join the panel so they enter with their final bounds.
        /// </summary>
        private void ApplyLayout()
        {
            CalcLayout();

            List<PictureAndLabel> list = new List<PictureAndLabel>();
            foreach (ViewItemRectangle vitem in guiLayout)
            {
                list.Add(vitem.label);
            }

            pnlView.SuspendLayout();
            pnlView.Controls.AddRange(list.ToArray());
            pnlView.ResumeLayout();
            // Registration runs after the tiles are placed because each request uses the tile's
            // picture size.
            DoLiveBatchRegister(false);
        }

        /// <summary>
        /// OnResize.
        /// </summary>
        /// <param name="e">e</param>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);

            // DoLiveBatchRegister dereferences StaticApp.App, so resize handling stops after the
            // base call when it is not set.
            if (StaticApp.App == null)
            {
                return;
            }
            CalcLayout();
            // Re-registering after a resize requests streams at the new tile sizes.
            DoLiveBatchRegister(false);
        }

        /// <inheritdoc/>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            if (drgevent == null)
            {
                throw new ArgumentNullException("drgevent");
            }

            // Only a tree node selection is accepted, and Copy is shown only when OkToAddSelected
            // passes.
            if (drgevent.Data.GetDataPresent(typeof(SelectedNodesCollection)))
            {
                if (OkToAddSelected((SelectedNodesCollection)drgevent.Data.GetData(typeof(SelectedNodesCollection))))
                {
                    drgevent.Effect = DragDropEffects.Copy;
                }
                else
                {
                    drgevent.Effect = DragDropEffects.None;
                }
            }
            else
            {
                drgevent.Effect = DragDropEffects.None;
            }
        }

        /// <inheritdoc/>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            // With no tiles a drop does nothing.
            if (guiLayout.Count == 0)
            {
                return;
            }
            if (drgevent == null)
            {
                throw new ArgumentNullException("drgevent");
            }
            SelectedNodesCollection nodes = (SelectedNodesCollection)drgevent.Data.GetData(typeof(SelectedNodesCollection));

            // The drop point arrives in screen coordinates, while label bounds are relative to the
            // panel.
            Point clientPoint = pnlView.PointToClient(new Point(drgevent.X, drgevent.Y));
            int pos = 0;
            // pos becomes the index of the first tile under the cursor, or Count when no tile is
            // hit.
            foreach (ViewItemRectangle vitem in guiLayout)
            {
                if (vitem.label.Bounds.Contains(clientPoint))
                {
                    break;
                }

                pos++;
            }
            // Example: with 4 tiles and no hit, pos is 4. Since 4 < 5, filling restarts at the
            // first tile.
            if (guiLayout.Count < pos + 1)
            {
                pos = 0; // if no hit, then simply start at 0 again
            }
            // maxCount is the number of tiles from pos to the end. Dropping on the third of 4
            // tiles allows 2 configuration devices, which fill tiles in layout order.
            DragDropDeviceInfo[] devices = FindSelectedDevices(nodes, guiLayout.Count - pos);
            foreach (DragDropDeviceInfo device in devices)
            {
                // Only the tile's device id and text change here. Live registrations follow at the
                // next DoLiveBatchRegister call.
                guiLayout[pos].SetInfo(device.DeviceId, device.DeviceName);
                pos++;
                if (pos >= guiLayout.Count)
                {
                    break;
                }
            }
        }

        #region Live handling

        /// <summary>
        /// Start live data and begin displaying
        /// </summary>
        public void StartLive()
        {
            // Subscribes to frames and then registers the current tiles. StaticApp.App must be
            // set.
            StaticApp.App.LiveStream.DataReceivedUI += LiveStream_DataReceivedUI;
            DoLiveBatchRegister(false);
        }

        /// <summary>
        /// Stop live display
        /// </summary>
        public void StopLive()
        {
            // Unsubscribes first, then registers an empty list against the previous registrations.
            StaticApp.App.LiveStream.DataReceivedUI -= LiveStream_DataReceivedUI;
            DoLiveBatchRegister(true);
        }

        /// <summary>
        /// Batch registration of live cameras.
        /// </summary>
        /// <param name="clear">true = only clear registrations and stop live, no "new" registrations.</param>
        private void DoLiveBatchRegister(bool clear)
        {
            // True when exactly one distinct device was found, and false for a wall of several.
            bool deviceView;

            // With clear set this stays empty, so BatchRegister receives no new registrations.
            List<LiveStreamRegistration> ls = new List<LiveStreamRegistration>();
            if (!clear)
            {
                // Distinct, non-empty device ids across all tiles.
                HashSet<Guid> set = new HashSet<Guid>();
                foreach (ViewItemRectangle item in guiLayout)
                {
                    if ((item.DeviceId != Guid.Empty) && (!set.Contains(item.DeviceId)))
                    {
                        set.Add(item.DeviceId);
                    }
                }

                Device[] allFQIDs = null;
                try
                {
                    // A lookup failure is reported through ShowExceptionCheck4Rethrow. If that
                    // returns, allFQIDs stays null, and the previous registrations are replaced
                    // with none.
                    allFQIDs = StaticApp.App.ServerManager.OfflineConfigurationManager.FindDevicesByDeviceIds(set.ToArray(), true);
                }
                catch (Exception e)
                {
                    StaticApp.App.ShowExceptionCheck4Rethrow(e);
                }
                if (allFQIDs != null)
                {
                    Dictionary<Guid, Device> dict = new Dictionary<Guid, Device>();
                    foreach (Device cam in allFQIDs)
                    {
                        dict.Add(cam.ID, cam);
                    }

                    // Example: four tiles all showing the same camera give one distinct device, so
                    // deviceView is true.
                    deviceView = allFQIDs.Length == 1; // else video wall view

                    // One registration is made per tile, each sized to its own picture. Tiles with
                    // an empty or unfound device get none.
                    foreach (ViewItemRectangle item in guiLayout)
                    {
                        Device cam;
                        if (dict.TryGetValue(item.DeviceId, out cam))
                        {
                            bool highQualitySupported = true;
                            bool allItemRequest = false; // only "camera" items
                            LiveStreamRegistration live = LiveStreamRegistration.GetCameraRegistration(cam, deviceView, highQualitySupported,
                                item.label.PictureSize.Width, item.label.PictureSize.Height, allItemRequest, true);
    
                            ls.Add(live);
                        }
                    }
                }
            }

            // The new list is passed alongside the previous registrations, and the returned
            // results become the previous set for the next call.
            _liveStreamRegistrations =  StaticApp.App.LiveStream.BatchRegister(ls.ToArray(), _liveStreamRegistrations);
        }

        /// <summary>
        /// Only media events are handled. A frame goes to every tile showing its device, so
        /// repeated cameras share the same image.
        /// </summary>
        private void LiveStream_DataReceivedUI(object sender, VideoOS.Administration.Client.LiveStreamEventArgs e)
        {
            LiveStreamMediaEventArgs mea = e as LiveStreamMediaEventArgs;
            if (mea != null)
            {
                foreach (ViewItemRectangle item in guiLayout)
                {
                    if (mea.DeviceID == item.DeviceId)
                    {
                        item.label.Image = mea.Image;
                    }
                }
            }
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Mandatory clean up
        /// </summary>
        /// <param name="disposing">disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlView));
            pnlView = new Panel();
            SuspendLayout();
            // 
            // pnlView
            // 
            resources.ApplyResources(pnlView, "pnlView");
            pnlView.Name = "pnlView";
            // 
            // UserControlView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(pnlView);
            Name = "UserControlView";
            ResumeLayout(false);
        }
        #endregion Component Designer generated code

        /// <summary>
        /// Pairs a tile's logical rectangle and layout position with its display control. The
        /// device id lives on the control, so a double-click clear there is seen here too.
        /// </summary>
        private class ViewItemRectangle : IDisposable
        {
            /// <summary>
            /// Creates a rectangle and support content for that rectangle
            /// </summary>
            /// <param name="x">logical x position</param>
            /// <param name="y">logical y position</param>
            /// <param name="width">logical width</param>
            /// <param name="height">logical height</param>
            /// <param name="positionInView">index number - used according to XML layout order</param>
            /// <param name="id">guid</param>
            /// <param name="txt">string</param>
            /// <param name="showText">showText for this item</param>
            /// <param name="connecting">predefined background image</param>
            public ViewItemRectangle(int x, int y, int width, int height, int positionInView, Guid id, string txt, bool showText, Bitmap connecting)
            {
                // The label is created first because the Text and DeviceId setters write to it.
                label = new PictureAndLabel(txt, showText, connecting);
                rect = new Rectangle(x, y, width, height);
                pos = positionInView;
                // in the right order
                Text = txt;
                DeviceId = id;
                // Set after Text, so the initial Text assignment leaves the label alone; the label
                // already received the text in its constructor.
                _showText = showText;
            }

            /// <summary>
            /// Rectangle containing label
            /// </summary>
            public Rectangle rect;
            /// <summary>
            /// Index number
            /// </summary>
            public int pos;
            private string _txt;
            /// <summary>
            /// label
            /// </summary>
            public PictureAndLabel label;
            private bool _showText;

            /// <summary>
            /// Delegates to the label so both always agree on the assigned device.
            /// </summary>
            public Guid DeviceId
            {
                get { return label.DeviceId; }
                set { label.DeviceId = value; }
            }
            /// <summary>
            /// The stored text is always updated, but the label only shows it when text display is
            /// on.
            /// </summary>
            public string Text
            {
                get
                {
                    return _txt;
                }
                set
                {
                    // live update
                    if (_showText && label != null)
                    {
                        label.Text = value;
                    }
                    _txt = value;
                }
            }

            /// <summary>
            /// Set new data
            /// </summary>
            /// <param name="deviceId">guid</param>
            /// <param name="text">text</param>
            public void SetInfo(Guid deviceId, string text)
            {
                // The label decides whether the text is displayed. A later double-click clear
                // resets the label's id but not _txt, and CreateViewXml ignores the text once
                // DeviceId is empty.
                label.SetInfo(deviceId, text);
                _txt = text;
            }

            /// <inheritdoc/>
            public void Dispose()
            {
                Dispose(true);
            }

            /// <summary>
            /// Dispose content
            /// </summary>
            /// <param name="disposing">disposing</param>
            protected void Dispose(bool disposing)
            {
                // Only the label is disposed. Removing it from the panel is done by Clear.
                if (disposing)
                {
                    label.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds one tile per view item on a fixed 1000 by 1000 logical canvas, which CalcLayout
        /// scales to the panel.
        /// </summary>
        private class ViewLayoutRectangles : System.Collections.ObjectModel.Collection<ViewItemRectangle>
        {
            public Size Canvas { get; private set; }

            public ViewLayoutRectangles(VideoOS.Common.SharedComponent.ViewData viewData, bool showText)
            {
                Canvas = new Size(1000, 1000);
                if (viewData != null)
                {
                    foreach (VideoOS.Common.SharedComponent.ViewItemInfo viewItemInfo in viewData.ViewItemsInfo)
                    {
                        SizeAndLocation sizeAndLocation = viewItemInfo.SizeAndLocation;
                        var itemData = viewItemInfo.ViewItemData;
                        Guid deviceId = Guid.Empty;
                        ViewItemType viewItemType = ViewItemType.Unknown;
                        Guid saveId;
                        // Reads the item type and device id from the item's partial XML.
                        ViewHandling.GetViewItemInformation(viewItemInfo.ViewItemData.PartialXML, out viewItemType, out saveId, out deviceId);
                        ViewItemRectangle viewItemRectangle;
                        Bitmap connectingImage;
                        // Empty items get the empty placeholder image and the localized empty
                        // text.
                        if (viewItemType == ViewItemType.Empty)
                        {
                            connectingImage = PictureAndLabel.ConnectingOrEmptyImageCreator(itemData, viewItemType, showText);
                            viewItemRectangle = new ViewItemRectangle(sizeAndLocation.Location.X, sizeAndLocation.Location.Y, sizeAndLocation.Size.Width, sizeAndLocation.Size.Height, sizeAndLocation.PositionNumber,
                                deviceId, Properties.Forms.UserControlMonitorPresetSelectionEmpty, showText, connectingImage);
                        }
                        else
                        {
                            Device[] allFQIDs = null;
                            try
                            {
                                // A failed lookup is reported, and allFQIDs stays null.
                                allFQIDs = StaticApp.App.ServerManager.OfflineConfigurationManager.FindDevicesByDeviceIds(new[] { deviceId }, true);
                            }
                            catch (Exception e)
                            {
                                StaticApp.App.ShowExceptionCheck4Rethrow(e);
                            }
                            // Example: with showText false and the device found, this is false.
                            // The tile then shows the black connecting image without label text.
                            bool showWithText = allFQIDs == null || (allFQIDs.Length == 0) || showText; // several cameras or no cameras at all - view "shortage" of cameras
                            connectingImage = PictureAndLabel.ConnectingOrEmptyImageCreator(itemData, viewItemType, showWithText);

                            viewItemRectangle = new ViewItemRectangle(sizeAndLocation.Location.X, sizeAndLocation.Location.Y, sizeAndLocation.Size.Width, sizeAndLocation.Size.Height, sizeAndLocation.PositionNumber,
                                deviceId,
                                itemData.Name, showWithText, connectingImage);
                        }
                        // Tiles are added in view item order, while pos keeps the layout's own
                        // position number.
                        Add(viewItemRectangle);
                    }
                }
            }
        }

        /// <summary>
        /// A picture box fills the control and a transparent label fills the picture box. The
        /// control holds the assigned device id and a reference to the current live frame.
        /// </summary>
        private class PictureAndLabel : Control
        {
            Label lblFrontText;
            Infragistics.Win.UltraWinEditors.UltraPictureBox picBox;

            private bool _showText;

            public PictureAndLabel(string text, bool allowDrop, Bitmap image)
            {
                // This flag controls both whether text is shown and whether a double-click clears
                // the tile.
                _showText = allowDrop;

                DeviceId = Guid.Empty;
                picBox = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
                picBox.Dock = DockStyle.Fill;
                picBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
                picBox.DoubleClick += new System.EventHandler(common_DoubleClick);
                picBox.Appearance.BackColor = System.Drawing.Color.DimGray;
                picBox.Appearance.BackColor2 = System.Drawing.Color.DarkGray;
                picBox.Appearance.BackGradientStyle = Infragistics.Win.GradientStyle.DiagonalForward;
                picBox.Image = image;

                lblFrontText = new Label();
                lblFrontText.Dock = DockStyle.Fill;
                lblFrontText.BackColor = Color.Transparent;
                lblFrontText.ForeColor = Color.White;
                lblFrontText.TextAlign = ContentAlignment.MiddleCenter;
                lblFrontText.Font = new Font("Times New Roman", 12.0F, FontStyle.Bold);
                lblFrontText.DoubleClick += new System.EventHandler(common_DoubleClick);
                lblFrontText.UseMnemonic = false;

                if (_showText)
                {
                    lblFrontText.Text = text;
                }
                picBox.Controls.Add(lblFrontText);
                Controls.Add(picBox);
            }

            public Guid DeviceId { get; set; }

            /// <summary>
            /// Draws a 640x480 placeholder. It is transparent when text is shown. Otherwise it is
            /// black with the empty text for Empty items, or the connecting text formatted with the
            /// item name. viewItemData is only read in that last case.
            /// </summary>
            public static Bitmap ConnectingOrEmptyImageCreator(VideoOS.Common.SharedComponent.ViewItemData viewItemData, ViewItemType itemType, bool showText)
            {
                int width = 640;
                int height = 480;
                Bitmap image = new Bitmap(width, height);
                Graphics g = Graphics.FromImage(image);
                if (showText)
                {
                    g.FillRectangle(Brushes.Transparent, 0, 0, width, height);
                    g.Dispose();
                    return image;
                }

                g.FillRectangle(Brushes.Black, 0, 0, width, height);
                // showText is always false at this point, so only the item type decides.
                if ((itemType == ViewItemType.Empty) & !showText)
                {
                    using (Font font3 = new Font("Verdana", 20.0f))
                    {
                        StringFormat newSf = new StringFormat();
                        newSf.Alignment = StringAlignment.Center;
                        string txt = string.Format(CultureInfo.InvariantCulture, VideoOS.Administration.AddIn.Properties.Forms.UserControlMonitorPresetSelectionEmpty);
                        // The text box starts at y = 480 - 280 = 200, with 25 pixel side margins
                        // giving a width of 590.
                        var rectf = new RectangleF(25, height - 280, width - 50, height);
                        g.DrawString(txt, font3, Brushes.WhiteSmoke, rectf, newSf);
                    }
                    g.Dispose();
                    return image;
                }

                using (Font font3 = new Font("Verdana", 15.0f))
                {
                    StringFormat newSf = new StringFormat();
                    newSf.Alignment = StringAlignment.Center;
                    string txt = string.Format(CultureInfo.InvariantCulture, VideoOS.Administration.AddIn.Properties.AddInResources.Connecting, viewItemData.Name);
                    var rectf = new RectangleF(25, height - 280, width - 50, height);
                    g.DrawString(txt, font3, Brushes.WhiteSmoke, rectf, newSf);
                }
                g.Dispose();
                return image;
            }

            /// <summary>
            /// Clearing on double-click only happens when text is shown, matching when drops are
            /// accepted.
            /// </summary>
            private void common_DoubleClick(object sender, EventArgs e)
            {
                if (_showText)
                {
                    SetInfo(Guid.Empty, Properties.Forms.UserControlMonitorPresetSelectionEmpty);
                }
            }

            /// <summary>
            /// The id is always replaced, but the text only when it is displayed.
            /// </summary>
            public void SetInfo(Guid deviceId, string txt)
            {
                DeviceId = deviceId;


                if (_showText)
                {
                    lblFrontText.Text = txt;
                }
            }

            /// <summary>
            /// Used as the requested stream size for this tile.
            /// </summary>
            public Size PictureSize
            {
                get
                {
                    return picBox.ClientSize;
                }
            }

            /// <summary>
            /// Shows the new frame, releases the reference on the previous wrapper and takes one on
            /// the new one. Null clears the picture and releases the held frame. Setting the same
            /// wrapper again leaves its count unchanged.
            /// </summary>
            public IBitmapWrapper Image
            {
                set
                {
                    picBox.Image = (value == null) ? null : value.InternalBitmap;
                    if (bitmapWrapper != null)
                    {
                        bitmapWrapper.DecrementReferenceCount();
                    }
                    bitmapWrapper = value;
                    if (bitmapWrapper != null)
                    {
                        bitmapWrapper.IncrementReferenceCount();
                    }
                }
            }

            private IBitmapWrapper bitmapWrapper;

            /// <summary>
            /// Clean up any resources being used. 
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Releases the held frame before the controls that display it are disposed.
                    Image = null;
                    picBox.Controls.Remove(lblFrontText);
                    lblFrontText.Dispose();
                    Controls.Remove(picBox);
                    picBox.Dispose();
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Immutable pair of device id and display name produced by FindSelectedDevices.
        /// </summary>
        private class DragDropDeviceInfo
        {
            public DragDropDeviceInfo(Guid deviceId, string deviceName)
            {
                DeviceId = deviceId;
                DeviceName = deviceName;
            }
            public Guid DeviceId { get; private set; }
            public string DeviceName { get; private set; }
        }
}
}
