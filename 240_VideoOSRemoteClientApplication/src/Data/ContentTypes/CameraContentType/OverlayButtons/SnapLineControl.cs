/*
 * Provides a plain pale-blue Windows Forms control for the camera overlay system. It is shown only
 * in setup mode and is never visible in live, synchronized browse or asynchronous browse modes.
 */
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using System.Drawing;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons
{
    internal class SnapLineControl : UserControl, IOverlayedControl
    {
        public SnapLineControl()
        {
            BackColor = Color.FromArgb(221, 228, 242);
        }

        public int ZIndex
        {
            // int.MaxValue is the largest possible z-index, so no other overlay can report a
            // higher one.
            get { return int.MaxValue; }
        }

        public ShowMode LiveShowMode
        {
            get { return ShowMode.NeverVisible; }
        }

        public ShowMode SyncBrowseShowMode
        {
            get { return ShowMode.NeverVisible; }
        }

        public ShowMode AsyncBrowseShowMode
        {
            get { return ShowMode.NeverVisible; }
        }

        public ShowMode SetupShowMode
        {
            get { return ShowMode.AlwaysVisible; }
        }

        public UserControl WindowsFormsControl
        {
            get { return this; }
        }

        /// <summary>
        /// The overlay exists only as the Windows Forms control itself, so there is no WPF
        /// counterpart.
        /// </summary>
        public System.Windows.Controls.UserControl WpfControl => null;
    }
}
