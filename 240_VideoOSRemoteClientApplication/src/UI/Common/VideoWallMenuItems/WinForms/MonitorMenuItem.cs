/*
 * A WinForms menu entry for one video wall monitor whose drop-down shows a preview of the
 * monitor's current view. Picking a tile in that preview places the held view item on the monitor.
 * The constructor or an Initialize overload stores the monitor and view item and calls
 * SetDropDown, which builds a ViewToolStripDropdown sized from the monitor's aspect ratio. When a
 * tile is clicked, dropdown_MonitorClick looks up the target monitor and, for cameras, writes drop
 * and audit logs. It then asks the video wall manager to set the item, raises MonitorClick and
 * disposes the drop-down.
 */
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common.ViewMenuItems.WinForms;

namespace VideoOS.RemoteClient.Application.UI.Common.VideoWallMenuItems.WinForms
{
	class MonitorMenuItem : ToolStripMenuItem
	{
		/// <summary>
		/// The monitor whose view is previewed; SetDropDown does nothing while it is null.
		/// </summary>
		private Monitor _monitor;
        /// <summary>
        /// The item to place on the wall; when it is null, a click only raises MonitorClick and
        /// clears the drop-down.
        /// </summary>
        private ViewItemBase _viewItem;
        private ViewToolStripDropdown _dropdown;
        /// <summary>
        /// Height in pixels of the preview; SetDropDown derives the width from it.
        /// </summary>
        private int _screenHeight = 75;

        /// <summary>
        /// Leaves the drop-down unset, so one of the Initialize overloads must be called to build
        /// it.
        /// </summary>
        public MonitorMenuItem()
        {

        }

        public MonitorMenuItem(Monitor monitor, ViewItemBase viewItem)
        {
            _viewItem = viewItem;
            _monitor = monitor;
            Text = monitor.Name;

            SetDropDown();
        }

        public void Initialize(Monitor monitor, ViewItemBase viewItem)
        {
            _viewItem = viewItem;
            _monitor = monitor;

            SetDropDown();
        }

        /// <summary>
        /// Keeps any view item set earlier and replaces only the monitor.
        /// </summary>
        public void Initialize(Monitor monitor)
        {
            _monitor = monitor;

            SetDropDown();
        }

        protected override void Dispose(bool disposing)
        {
            // The drop-down is released only on explicit disposal, not from a finalizer.
            if (disposing)
            {
            	Clear();
            }
			base.Dispose(disposing);
		}

		private void Clear()
		{
			// The click handler is removed before disposal so the old drop-down can no longer call
			// back into this item. Nulling the field makes repeated calls harmless.
			if (_dropdown != null)
			{
				_dropdown.ViewItemButtonClicked -= dropdown_MonitorClick;
				_dropdown.Dispose();
				_dropdown = null;
			}
		}

		/// <summary>
		/// The Monitor in the view is clicked.
		/// </summary>
		internal event ViewItemButtonClickedEventHandler MonitorClick;

		private void FireMonitorClick(ViewItemButtonClickedEventArgs e)
		{
			// The delegate is copied so that a handler removed between the null check and the call
			// cannot cause a NullReferenceException.
			var handler = MonitorClick;
			if (handler != null)
				handler(this, e);
		}

        private void SetDropDown()
        {
            if (_monitor != null)
            {
                var view = (Data.Configuration.View)_monitor.View;

                // Integer division truncates: 75 / 9 * 16 gives 8 * 16 = 128 for 16:9, and 75 / 3
                // * 4 gives 25 * 4 = 100 for 4:3. Any other aspect ratio leaves the width at 0.
                System.Drawing.Size s = new System.Drawing.Size();
                if (_monitor.AspectRatio == AspectRatio.Aspect16x9)
                {
                    //16:9 image = 16:9 aspect ratio.
                    s.Width = _screenHeight / 9 * 16;
                }
                else if (_monitor.AspectRatio == AspectRatio.Aspect4x3)
                {
                    //4:3 image = 4:3 aspect ratio.
                    s.Width = _screenHeight / 3 * 4;
                }
                s.Height = _screenHeight;

				// Disposes any drop-down left from an earlier Initialize call, so repeated
				// initialization neither leaks it nor keeps its click handler attached.
				Clear();

                _dropdown = new ViewToolStripDropdown(view, s);
                _dropdown.ViewItemButtonClicked += dropdown_MonitorClick;
                DropDown = _dropdown;
            }
        }

        private void dropdown_MonitorClick(object sender, ViewItemButtonClickedEventArgs e)
        {
            if (_viewItem != null)
            {
                // The target monitor is looked up by the id of the clicked view, not taken from
                // _monitor.
                var monitor = Application.ControllerManager.ApplicationController.VideoWallManager.GetMonitorByViewId(e.View.Id);
                if (monitor != null)
                {
                    // Logging happens only for camera items whose camera is in the server
                    // configuration with a recorder, and only when the monitor has a parent wall.
                    var item = _viewItem as CameraViewItem;
                    if (item != null && monitor.Parent != null)
                    {
                        VideoOS.Shared.ServerAPI.Camera serverItem = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(item.CameraId);
                        if (serverItem != null && serverItem.Recorder != null)
                        {
                        	Log.SmartClient_en_US.SmartClient.VideoWall.Drop log = Application.ControllerManager.ApplicationController.LogServiceManager.GetVideoWallDropLogger(Application.ControllerManager.ServerCommandController.MasterServerInfo.Id);
                            if (log != null)
                            {
                                log.MonitorLayoutCameraPlaced(Application.ControllerManager.ServerCommandController.GetLoginToken(serverItem.ServerId),
                                                              monitor.Id.ToString(), 
                                                              monitor.Name, 
                                                              monitor.Parent.Id.ToString(), 
                                                              monitor.Parent.Name, 
                                                              System.DateTime.Now, 
                                                              serverItem.Name, 
                                                              e.Number.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }

							// The audit entry is written even when no drop logger was returned.
							Managers.AuditLog.ServerLogBodies.AuditServerLogsBodySmartWallCameraPlaced content =
								new Managers.AuditLog.ServerLogBodies.AuditServerLogsBodySmartWallCameraPlaced(monitor.Id.ToString(),
																											   monitor.Name,
																											   monitor.Parent.Name,
																											   serverItem.Name,
																											   e.Number);
							Application.ControllerManager.ApplicationController.AuditLogServiceManager.LogMessage(content);
						}
                    }
                    // Placement runs for any item type when the monitor has a parent. The position
                    // passed is one less than e.Number, so tile 3 becomes 2.
                    if (monitor.Parent != null)
                        Application.ControllerManager.ApplicationController.VideoWallManager.SetViewItem(monitor.Parent.Id, monitor.Id, _viewItem, e.Number-1);
                }
            }

            // Listeners are notified after placement, and the drop-down is then disposed whether
            // or not anything was placed.
            FireMonitorClick(e);

        	Clear();
        }
	}
}
