/*
 * WPF menu items that list video walls and their monitors and report which monitor tile the user
 * picked. SmartWallTopMenuItem.Initialize builds a SmartWallMenuItem per wall, and each of those
 * builds a VisualizedMonitorMenuItem per readable monitor showing that monitor's view. A tile
 * click travels up as MonitorClickedEventArgs through each level's MonitorClick event to the top
 * item's subscribers. These classes place nothing on the wall and write no logs themselves. Both
 * container items need Initialize after construction, because their constructors do nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.Wpf
{
    /// <summary>
    /// An immutable pair of the clicked tile number and the view it belongs to, read through
    /// getter-only properties.
    /// </summary>
    public class MonitorClickedEventArgs : EventArgs
    {
        private int _number;
        private Data.Configuration.View _view;

        public int Number
        {
            get { return _number; }
        }

        public Data.Configuration.View View
        {
            get { return _view; }
        }

        public MonitorClickedEventArgs(int number, Data.Configuration.View view)
        {
            _number = number;
            _view = view;
        }
    }

    public class SmartWallMenuItem : MenuItem
    {
        
        [NotNull]
        private IControllerManager _controllerManager;

        /// <summary>
        /// Raised for a tile click in any of this wall's monitors, carrying the original number and
        /// view.
        /// </summary>
        public event EventHandler<MonitorClickedEventArgs> MonitorClick;
        protected void OnMonitorClick(MonitorClickedEventArgs e)
        {
            if (MonitorClick != null)
                MonitorClick(this, e);
        }

        public SmartWallMenuItem()
        {

        }

        /// <summary>
        /// Initialize item for a video wall.
        /// </summary>
        /// <param name="controllerManager">The controllerManager.</param>
        /// <param name="videoWall">The video wall with monitors.</param>
        public void Initialize([NotNull] IControllerManager controllerManager, [NotNull] VideoWall videoWall, bool applyStyle)
        {
            controllerManager.NullCheck();
            videoWall.NullCheck();

            _controllerManager = controllerManager;

            // Applying the style is optional, so the item can also keep its default look.
            if (applyStyle)
            {
                SetResourceReference(StyleProperty, "ScMenuItem");
            }
            // A wall with null Monitors gets no header and no children, so the top item drops it.
            if (videoWall.Monitors != null)
            {
                Header = videoWall.Name;
                _controllerManager.ApplicationController.LogServiceManager.PrepareLogClientAsync(_controllerManager.ServerCommandController.MasterServerInfo.Id);

                foreach (Monitor monitor in videoWall.Monitors)
					if (monitor.Permission.HasFlag(Permission.Read))
                    {
                        VisualizedMonitorMenuItem monitorMenuItem = new VisualizedMonitorMenuItem();
                        monitorMenuItem.Header = monitor.Name;
                        monitorMenuItem.Initialize(monitor);
						// Monitors that are not connected are still listed, but disabled.
						monitorMenuItem.IsEnabled = monitor.IsConnected;
                        Items.Add(monitorMenuItem);

                        // The handler only forwards the args unchanged to this item's own
                        // MonitorClick.
                        monitorMenuItem.MonitorClick += monitorMenuItem_MonitorClick;
                    }
            }
        }

        private void monitorMenuItem_MonitorClick(object sender, MonitorClickedEventArgs e)
        {
            OnMonitorClick(e);
        }
    }


    public class SmartWallTopMenuItem : MenuItem
    {

        public event EventHandler<MonitorClickedEventArgs> MonitorClick;
        protected void OnMonitorClick(MonitorClickedEventArgs e)
        {
            if (MonitorClick != null)
                MonitorClick(this, e);
        }

        public SmartWallTopMenuItem()
        {

        }

        /// <summary>
        /// Adds the available video walls.
        /// </summary>
        public void Initialize(bool applyStyle)
        {
            // The same applyStyle choice is handed down to every wall item built below.
            if (applyStyle)
            {
                SetResourceReference(StyleProperty, "ScMenuItem");
            }

            Managers.VideoWallManager viewRepository = Application.ControllerManager.ApplicationController.VideoWallManager;
            if (viewRepository.HasVideoWall)
            {
                var videoWalls = viewRepository.GetVideoWalls();
                foreach (var videoWall in videoWalls)
                {
                    var videoWallMenuItem = new SmartWallMenuItem();
                    videoWallMenuItem.Initialize(Application.ControllerManager, videoWall, applyStyle);
                    // Walls with no readable monitors are neither added nor subscribed to.
                    if (videoWallMenuItem.Items.Count > 0)
                    {
                        Items.Add(videoWallMenuItem);
                        videoWallMenuItem.MonitorClick += SmartWallMenuItem_MonitorClick;
                    }
                }
                // Collapsed rather than shown empty when no wall remains.
                if (Items.Count == 0)
                {
                    Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                Visibility = Visibility.Collapsed;
            }

        }

        private void SmartWallMenuItem_MonitorClick(object sender, MonitorClickedEventArgs e)
        {
            OnMonitorClick(e);
        }
    }


    /// <summary>
    /// Monitor variant of the visualized view item; it turns a tile click into
    /// MonitorClickedEventArgs.
    /// </summary>
    class VisualizedMonitorMenuItem : VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.Wpf.VisualizedViewMenuItem
    {
        private Monitor _monitor;

        #region events
        internal event EventHandler<MonitorClickedEventArgs> MonitorClick;
		#endregion

        /// <summary>
        /// Does not call the base handler; it only raises MonitorClick with the tile number and
        /// view.
        /// </summary>
        protected override void OnViewItemButtonClicked(ViewMenuItems.WinForms.ViewItemButtonClickedEventArgs e)
        {
            if (MonitorClick != null)
                MonitorClick(this, new MonitorClickedEventArgs(e.Number, e.View));
        }

        internal VisualizedMonitorMenuItem()
        {
        }

        internal void Initialize(Monitor monitor)
        {
            // The style is applied first, so even an item that returns early below is styled.
            SetResourceReference(StyleProperty, "ScMenuItem");

            // A null monitor, a view that is not a Data.Configuration.View, or a view without a
            // layout all leave the item without base initialization, so it shows only its header.
            if (monitor == null)
                return;
            _monitor = monitor;

            var view = _monitor.View as Data.Configuration.View;
            if (view == null || view.ViewLayout == null)
                return;

            // The width is set before base.Initialize is called.
            ComputeSize();

            base.Initialize(_monitor.View as Data.Configuration.View);
        }

        private void ComputeSize()
        {
            // The values 128 for 16:9 and 100 for 4:3 match the widths MonitorMenuItem computes
            // for its 75-pixel preview. Other aspect ratios keep the inherited value.
            if (_monitor.AspectRatio == AspectRatio.Aspect16x9)
            {
                _minDisplayWidth = 128;
            }
            else if (_monitor.AspectRatio == AspectRatio.Aspect4x3)
            {
                _minDisplayWidth = 100;
            }
        }
    }
}
