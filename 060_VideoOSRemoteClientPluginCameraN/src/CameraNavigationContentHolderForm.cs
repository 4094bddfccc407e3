/*
 * Hosts a camera-navigation tab. It fills the designer-built layout with an image viewer control,
 * map hotzones, a title and button states. It turns clicks on the title bar, buttons, hotzones and
 * panels into its own events for the owner to handle. The right-pane width and maps-list height
 * chosen by the user are kept in two fields: the properties clamp them, splitter drags capture
 * them, and resizes re-apply them to the split containers. WPF children are updated through their
 * Dispatcher, and the info text is marshalled with Invoke. Close undoes every subscription made in
 * the constructor and disposes both element hosts.
 */
using System;
using VideoOS.EventServer.Communication.Map.Client;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.UI.Common.Forms;
using VideoOS.UI.Common.WPF.HyperlinkListView;
using WindowsFormsIntegration = System.Windows.Forms.Integration;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.RemoteClient.Plugin.CameraNavigation.Previews;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    /// <summary>
    /// This is the panel that shows the content of the tab.
    /// This is a container of all the information shown on a tab:
    /// - the Image Viewer control
    /// - the preview of the associated camera with the map
    /// - the maps hotzones
    /// - the title bar
    /// 
    /// This is shown when a map is associated with the tab
    /// 
    /// This class is (and should stay) UI only, which means:
    /// - it notifies when the user has done an action
    /// - it provides methods to execute UI operations
    /// - UI logic only (enable child elements etc.)
    /// - no hierarchy, no maps and no plugin should be referenced here
    /// </summary>
    public partial class CameraNavigationContentHolderForm : VideoOS.RemoteClient.Application.Data.ContentTypes.ContentHolderFormBase
    {

        #region Constants

        // Where the image gets smaller than the hotzone list
        private const int _imageViewerPanelMinWidth = 240;   
        /// <summary>
        /// Together with the 240-pixel image minimum and the 5-pixel splitter, this gives 395
        /// pixels, the main panel width below which the right pane is collapsed.
        /// </summary>
        private const int _rightPanePanelMinWidth = 150; // default width
        private const int _rightPanePanelMaxWidth = 320; // plugin width
        /// <summary>
        /// Matches the SplitterWidth set in the designer, and is used when converting between
        /// splitter distance and right-pane width.
        /// </summary>
        private const int _splitterWidth = 5;

        // Where the preview gets smaller than the maps list
        private const int _previewControlMinHeight = 100;
        
        // Where the hotzone list gets smaller than the preview
        private const int _mapsListMinHeight = 50;
        /// <summary>
        /// Caps the stored maps-list height. UpdateMapsListState enforces the cap by raising the
        /// preview's minimum height.
        /// </summary>
        private const int _mapsListMaxHeight = 300;
        private const int _splitterHeight = 5;

        #endregion

        #region Members

        /// <summary>
        /// Preferred right-pane width, starting at 150. It is written by the RightPanelWidth setter
        /// and by splitter dragging, and it is re-derived from the actual splitter position after
        /// each layout update.
        /// </summary>
        private int _userRightPanelWidth = _rightPanePanelMinWidth;
        /// <summary>
        /// Preferred maps-list height, starting at 50, kept the same way as the right-pane width
        /// but for the vertical split.
        /// </summary>
        private int _userMapsListPanelHeight = _mapsListMinHeight;

        /// <summary>
        /// This label is not part of the designer layout. HidePlugin adds it to the form's controls
        /// and DisplayPlugin removes it again.
        /// </summary>
        private System.Windows.Forms.Label _infotext = new System.Windows.Forms.Label();

        #endregion

        #region C'Tor and BindEvents

        /// <summary>
        /// Create the UI panel that is to be shown on the tab.
        /// </summary>
        public CameraNavigationContentHolderForm()
        {
            InitializeComponent();

            // Only one dimension of each MinimumSize is replaced and the other is kept. The right
            // pane needs 100 + 50 + 5 = 155 pixels of height, and the main panel needs 240 + 150 +
            // 5 = 395 pixels of width.
            _rightPanePanel.MinimumSize = new System.Drawing.Size(_rightPanePanel.MinimumSize.Width, _previewControlMinHeight + _mapsListMinHeight + _splitterHeight);
            _mainPanel.MinimumSize = new System.Drawing.Size(_imageViewerPanelMinWidth + _rightPanePanelMinWidth + _splitterWidth, _mainPanel.MinimumSize.Height);

            _infotext.AutoSize = false;
            _infotext.ForeColor = System.Drawing.Color.White;
            _infotext.Dock = DockStyle.Fill;
            _infotext.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            _infotext.MouseClick += new System.Windows.Forms.MouseEventHandler(_infotext_MouseClick);

            // Eight subscriptions are made here. Close removes exactly these eight, so any handler
            // added here must also be removed there.
            hotzoneList1.HotzoneControl.HyperlinkClickedEvent += HotzoneControl_HyperlinkClickedEvent;
            hotzoneList1.UpButton.Click += UpButton_Click;
            hotzoneList1.HomeButton.Click += HomeButton_Click;

            // Pressing the left mouse button on the hotzone list or the title bar raises
            // ViewItemClickedEvent, the same event the panel and label clicks raise.
            hotzoneList1.MouseLeftButtonDown += SubMaps_MouseLeftButtonDown;
            titlebar1.MouseLeftButtonDown += Titlebar_MouseLeftButtonDown;
            titlebar1.MouseDoubleClick += Titlebar_MouseDoubleClick;
            // The home buttons on the title bar and on the hotzone list share one handler, so both
            // raise NavigationHomeEvent.
            titlebar1.HomeButton.Click += HomeButton_Click;
            titlebar1.BackButton.Click += BackButton_Click;
        }

        public int RightPanelWidth
        {
            get
            {
                return _userRightPanelWidth;
            }
            set
            {
                // Clamps the value to 150..320 before relayout. For example, 500 is stored as 320
                // and 10 is stored as 150; UpdateRightPanelState may then adjust it again to fit
                // the current width.
                _userRightPanelWidth = Math.Max(_rightPanePanelMinWidth, value);
                _userRightPanelWidth = Math.Min(_rightPanePanelMaxWidth, _userRightPanelWidth);
                UpdateRightPanelState();
            }
        }

        public int MapsListPanelHeight
        {
            get
            {
                return _userMapsListPanelHeight;
            }
            set
            {
                // Clamps the value to 50..300, then UpdateMapsListState converts it into a
                // splitter position and may adjust it to what fits.
                _userMapsListPanelHeight = Math.Max(_mapsListMinHeight, value);
                _userMapsListPanelHeight = Math.Min(_mapsListMaxHeight, _userMapsListPanelHeight);
                UpdateMapsListState();
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the Title bar
        /// </summary>
        public FrameworkElement TitleBar
        {
            get
            {
                return titlebar1;
            }
        }

        /// <summary>
        /// Gets the hotzone
        /// </summary>
        public FrameworkElement HotZoneList
        {
            get
            {
                return hotzoneList1;
            }
        }

        /// <summary>
        /// Set the control of the Image Viewer
        /// </summary>
        internal void SetImageViewerControl(System.Windows.Forms.Control imageViewerControl)
        {
            // The previous viewer is removed but not disposed here. Passing null leaves the panel
            // empty.
            _imageViewerControlPanel.Controls.Clear();
            if (imageViewerControl != null)
            {
                imageViewerControl.Dock = DockStyle.Fill;
                _imageViewerControlPanel.Controls.Add(imageViewerControl);
            }
        }

        /// <summary>
        /// Set the list of maps as hotzones in the hotzone list control
        /// </summary>
        internal void AddRelatedMaps(TypeForTree[] maps)
        {
            // A fresh list replaces the ItemsSource on every call, so a null or empty array clears
            // the hotzones. Each item keeps its map in Tag so a click can hand the map back.
            List<HyperlinkListViewData> mapButtonList = new List<HyperlinkListViewData>();
            if (maps != null)
            {
                foreach (TypeForTree map in maps)
                {
                    HyperlinkListViewData mapHyperlink = new HyperlinkListViewData(map.Name);
                    mapHyperlink.Tag = map;

                    mapButtonList.Add(mapHyperlink);
                }
            }
            hotzoneList1.HotzoneControl.ItemsSource = mapButtonList;
        }

        /// <summary>
        /// Set the Title
        /// </summary>
        internal void SetTitle(string title)
        {
            // BeginInvoke queues the update even when called on the UI thread, so the title
            // changes after this method returns.
            titlebar1.Dispatcher.BeginInvoke((Action)(() =>
            {
                titlebar1.Title.Text = title;
            }));
        }

        /// <summary>
        /// You cannot go back deeper than what you have been
        /// </summary>
        internal void SetBackButtonEnabled(bool isEnabled)
        {
            titlebar1.Dispatcher.BeginInvoke((Action)(() =>
            {
                titlebar1.BackButton.IsEnabled = isEnabled;
            }));
        }

        /// <summary>
        /// You can't go up from the top
        /// </summary>
        internal void SetUpButtonEnabled(bool isEnabled)
        {
            // Unlike SetTitle and SetBackButtonEnabled, this goes through InvokeOrCall on the
            // hotzone list's Dispatcher rather than BeginInvoke.
            hotzoneList1.Dispatcher.InvokeOrCall(new Action(() =>
            {
                hotzoneList1.UpButton.IsEnabled = isEnabled;
            }));
        }

        /// <summary>
        /// You can't go home from home
        /// </summary>
        internal void SetHomeButtonsEnabled(bool isEnabled)
        {
            // Both home buttons are updated in one callback, queued on the hotzone list's
            // Dispatcher, so they change state together.
            hotzoneList1.Dispatcher.InvokeOrCall(new Action(() =>
            {
                titlebar1.HomeButton.IsEnabled = isEnabled;
                hotzoneList1.HomeButton.IsEnabled = isEnabled;
            }));
        }

        /// <summary>
        /// Get the UI control for the live camera preview.
        /// </summary>
        /// <returns>Live Preview Control</returns>
        internal CameraPreviewControl GetPreviewControl()
        {
            return _cameraPreviewControl;
        }

        /// <summary>
        /// Sets the label text first, then shows the label and hides the layout, or the reverse.
        /// Each step is marshalled separately and synchronously to the thread owning _mainPanel.
        /// </summary>
        internal void SetInfoTextVisible(bool isVisible, string text)
        {
            if (_mainPanel.InvokeRequired)
            {
                _mainPanel.Invoke(new Action(() =>
                    {
                        _infotext.Text = text;
                    }));
            }
            else
            {
                _infotext.Text = text;
            }

            // When isVisible is true, the info label replaces the whole layout; when it is false,
            // the layout returns and the label is removed.
            if (isVisible)
            {
                if (_mainPanel.InvokeRequired)
                {
                    _mainPanel.Invoke(new Action(HidePlugin));
                }
                else
                {
                    HidePlugin();
                }
            }
            else
            {
                if (_mainPanel.InvokeRequired)
                {
                    _mainPanel.Invoke(new Action(DisplayPlugin));
                }
                else
                {
                    DisplayPlugin();
                }
            }
        }

        #endregion
        
        #region Events

        internal delegate void TitlebarDoubleClickedHandler();
        internal event TitlebarDoubleClickedHandler TitlebarDoubleClickedEvent;
        /// <summary>
        /// Each Fire method checks for subscribers first, so raising an event that nobody handles
        /// does nothing.
        /// </summary>
        private void FireTitlebarDoubleClickedEvent()
        {
            if (TitlebarDoubleClickedEvent != null)
            {
                TitlebarDoubleClickedEvent.Invoke();
            }
        }

        internal delegate void ViewItemClickedHandler();
        internal event ViewItemClickedHandler ViewItemClickedEvent;
        /// <summary>
        /// Clicks on the title bar, the image panel, both split panels, the hotzone list and the
        /// info label all funnel into this one parameterless event.
        /// </summary>
        private void FireViewItemClickedEvent()
        {
            if (ViewItemClickedEvent != null)
            {
                ViewItemClickedEvent.Invoke();
            }
        }

        internal delegate void NavigationBackHandler();
        internal event NavigationBackHandler NavigationBackEvent;
        private void FireNavigationBackEvent()
        {
            if (NavigationBackEvent != null)
            {
                NavigationBackEvent.Invoke();
            }
        }

        internal delegate void NavigationUpHandler();
        internal event NavigationUpHandler NavigationUpEvent;
        private void FireNavigationUpEvent()
        {
            if (NavigationUpEvent != null)
            {
                NavigationUpEvent.Invoke();
            }
        }

        internal delegate void NavigationHomeHandler();
        internal event NavigationHomeHandler NavigationHomeEvent;
        private void FireNavigationHomeEvent()
        {
            if (NavigationHomeEvent != null)
            {
                NavigationHomeEvent.Invoke();
            }
        }

        internal delegate void MapChangedHandler(TypeForTree newMap);
        internal event MapChangedHandler MapChangedEvent;
        /// <summary>
        /// The map passed on is the one stored in the clicked hotzone's Tag by AddRelatedMaps.
        /// </summary>
        private void FireMapChangedEvent(TypeForTree newMap)
        {
            if (MapChangedEvent != null)
            {
                MapChangedEvent.Invoke(newMap);
            }
        }

        /// <summary>
        /// Raised from the main splitter's SplitterMoved handler with this form as sender.
        /// Listeners read RightPanelWidth, which the SplitterMoving handler has already updated.
        /// </summary>
        internal event EventHandler RightPanelWidthChangedEvent;
        private void FireRightPanelWidthChangedEvent()
        {
            if (RightPanelWidthChangedEvent != null)
            {
                RightPanelWidthChangedEvent.Invoke(this, new System.EventArgs());
            }
        }

        internal event EventHandler MapsListPanelHeightChangedEvent;
        private void FireMapsListPanelHeightChangedEvent()
        {
            if (MapsListPanelHeightChangedEvent != null)
            {
                MapsListPanelHeightChangedEvent.Invoke(this, new System.EventArgs());
            }
        }

        public override void Close()
        {
            hotzoneList1.HotzoneControl.HyperlinkClickedEvent -= HotzoneControl_HyperlinkClickedEvent;
            hotzoneList1.UpButton.Click -= UpButton_Click;
            hotzoneList1.HomeButton.Click -= HomeButton_Click;

            hotzoneList1.MouseLeftButtonDown -= SubMaps_MouseLeftButtonDown;
            titlebar1.MouseLeftButtonDown -= Titlebar_MouseLeftButtonDown;
            titlebar1.MouseDoubleClick -= Titlebar_MouseDoubleClick;
            titlebar1.HomeButton.Click -= HomeButton_Click;
            titlebar1.BackButton.Click -= BackButton_Click;

            // Each WPF child is detached from its host before the host is disposed.
            elementHost1.Child = null;
            elementHost1.Dispose();
            elementHost2.Child = null;
            elementHost2.Dispose();

            // Handlers are removed before base.Close runs, so the WPF children can no longer raise
            // this form's events after closing.
            base.Close();
        }

        #endregion Events

        #region Private Methods

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            FireNavigationBackEvent();
        }

        private void HotzoneControl_HyperlinkClickedEvent(object sender, HyperlinkClickedArgs args)
        {
            if (args != null && args.ClickedHyperLink != null)
            {
                // Hyperlinks whose Tag is not a TypeForTree are ignored, so no MapChangedEvent is
                // raised for them.
                TypeForTree map = args.ClickedHyperLink.Tag as TypeForTree;
                if (map != null)
                {
                    FireMapChangedEvent(map);
                }
            }
        }

        private void UpButton_Click(object sender, RoutedEventArgs e)
        {
            FireNavigationUpEvent();
        }

        private void HomeButton_Click(object sender, RoutedEventArgs e)
        {
            FireNavigationHomeEvent();
        }

        /// <summary>
        /// Re-applies the stored right-pane width after a resize, so the right pane keeps its width
        /// while the image viewer takes up the change.
        /// </summary>
        private void _mainPanel_SizeChanged(object sender, EventArgs e)
        {
            UpdateRightPanelState();
        }

        private void _rightPanePanel_SplitterMoved(object sender, SplitterEventArgs e)
        {
            FireMapsListPanelHeightChangedEvent();
        }

        /// <summary>
        /// Converts the drag position into a maps-list height. For example, with a right pane 400
        /// pixels high and SplitY 300, the height is 400 − 300 − 5 = 95.
        /// </summary>
        private void _rightPanePanel_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            _userMapsListPanelHeight = (_rightPanePanel.Size.Height - e.SplitY) - _splitterHeight;
        }

        private void _mainPanel_SplitterMoved(object sender, SplitterEventArgs e)
        {
            FireRightPanelWidthChangedEvent();
        }

        /// <summary>
        /// Converts the drag position into a right-pane width. For example, with a main panel 800
        /// pixels wide and SplitX 600, the width is 800 − 600 − 5 = 195. Unlike the setter, this
        /// value is not clamped here.
        /// </summary>
        private void _mainPanel_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            _userRightPanelWidth = (_mainPanel.Size.Width - e.SplitX) - _splitterWidth;
        }

        private void _rightPanePanel_SizeChanged(object sender, EventArgs e)
        {
            UpdateMapsListState();
        }

        private void Titlebar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FireViewItemClickedEvent();
        }

        private void Titlebar_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            FireTitlebarDoubleClickedEvent();
        }

        private void _imageViewerControlPanel_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            FireViewItemClickedEvent();
        }

        private void SubMaps_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FireViewItemClickedEvent();
        }

        private void _mainPanel_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            FireViewItemClickedEvent();
        }

        private void _rightPanePanel_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            FireViewItemClickedEvent();
        }

        private void _infotext_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            FireViewItemClickedEvent();
        }

        private void HidePlugin()
        {
            _mainPanel.Visible = false;
            titlebar1.SetVisibility(Visibility.Hidden);
            _infotext.Visible = true;
            this.Controls.Add(_infotext);
            // Index 0 puts the label at the front of the form's z-order, above the hidden split
            // container and title host.
            this.Controls.SetChildIndex(_infotext, 0);
        }

        private void DisplayPlugin()
        {
            _infotext.Visible = false;
            // Removing the label undoes the Controls.Add in HidePlugin, so switching repeatedly
            // does not keep the label in the form's controls.
            this.Controls.Remove(_infotext);
            _mainPanel.Visible = true;
            titlebar1.SetVisibility(Visibility.Visible);
        }

        /// <summary>
        /// Shows the right pane only when the panel is wider than 395 pixels; otherwise it
        /// collapses the pane. For example, at a width of 800 the image minimum becomes max(240,
        /// 800 − 320 − 5) = 475 and the maximum distance is 645. A stored width of 150 gives a
        /// distance of 645, and the width read back is 800 − 645 − 5 = 150.
        /// </summary>
        private void UpdateRightPanelState()
        {
            bool shouldBeVisible = _mainPanel.Size.Width > _rightPanePanelMinWidth + _imageViewerPanelMinWidth + _splitterWidth;

            if (shouldBeVisible)
            {
                _mainPanel.IsSplitterFixed = false;
                _mainPanel.IsSplitterVisible = true;
                _mainPanel.SplitterWidth = _splitterWidth;
                // Raising the image viewer's minimum this way caps the right pane at 320 pixels,
                // even after a splitter drag.
                _mainPanel.Panel1MinSize = Math.Max(_imageViewerPanelMinWidth, _mainPanel.Size.Width - _rightPanePanelMaxWidth - _splitterWidth);
                _mainPanel.Panel2MinSize = _rightPanePanelMinWidth;

                int maxSplitterDistance = _mainPanel.Size.Width - _rightPanePanelMinWidth - _splitterWidth;
                int splitterDistance = _mainPanel.Width - _splitterWidth - _userRightPanelWidth;
                splitterDistance = Math.Max(_mainPanel.Panel1MinSize, Math.Min(maxSplitterDistance, splitterDistance));

                // The distance is applied only when both minimums and the splitter fit, for
                // example 475 + 150 + 5 = 630 < 800. Otherwise the current layout is left
                // unchanged.
                if (((_mainPanel.Panel1MinSize + _mainPanel.Panel2MinSize + _splitterWidth) < _mainPanel.Width))
                {
                    _mainPanel.SplitterDistance = splitterDistance;
                    // Reads the width back from the applied distance, so the stored value matches
                    // what is actually shown.
                    _userRightPanelWidth = _mainPanel.Size.Width - _mainPanel.SplitterDistance - _splitterWidth;
                }
            }
            else
            {
                // Both minimum sizes are reset to 0 before SplitterDistance is set to the full
                // width, because a distance outside the minimums is outside the range the
                // container accepts.
                _mainPanel.Panel1MinSize = 0;
                _mainPanel.Panel2MinSize = 0;
                _mainPanel.IsSplitterFixed = true;
                // A width of 1 is used instead of 0 when the splitter is hidden. It is set before
                // the distance, so no strip of the right pane is left beside the splitter.
                _mainPanel.SplitterWidth = 1;
                _mainPanel.SplitterDistance = _mainPanel.Width - _mainPanel.SplitterWidth;
                _mainPanel.IsSplitterVisible = false;
            }
        }

        private void UpdateMapsListState()
        {
            // Raising the preview's minimum caps the maps list at 300 pixels. For example, at a
            // height of 400 this gives max(100, 400 − 300 − 5) = 100.
            _rightPanePanel.Panel1MinSize = Math.Max(_previewControlMinHeight, _rightPanePanel.Size.Height - _mapsListMaxHeight - _splitterHeight);
            _rightPanePanel.Panel2MinSize = _mapsListMinHeight;

            // The stored maps-list height is converted into a splitter distance from the top,
            // then clamped between Panel1MinSize and height - 50 - 5.
            int maxSplitterDistance = _rightPanePanel.Size.Height - _mapsListMinHeight - _splitterHeight;
            int splitterDistance = _rightPanePanel.Size.Height - _splitterHeight - _userMapsListPanelHeight;
            splitterDistance = Math.Max(_rightPanePanel.Panel1MinSize, Math.Min(maxSplitterDistance, splitterDistance));
            // For example, at a height of 400 the check is 100 + 50 + 5 = 155 < 400. A stored
            // height of 50 gives a distance of 345, which is read back as 400 − 345 − 5 = 50.
            if ((_rightPanePanel.Panel1MinSize + _rightPanePanel.Panel2MinSize + _splitterHeight) < _rightPanePanel.Height)
            {
                _rightPanePanel.SplitterDistance = splitterDistance;
                _userMapsListPanelHeight = _rightPanePanel.Size.Height - _rightPanePanel.SplitterDistance - _splitterHeight;
            }
        }

        #endregion Private Methods

    }
}
