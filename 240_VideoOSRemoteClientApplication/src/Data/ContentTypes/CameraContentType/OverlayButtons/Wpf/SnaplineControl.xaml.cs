using System.Windows.Controls;
using VideoOS.Platform.PluginBase;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.OverlayButtons.Wpf
{
    /// <summary>
    /// Interaction logic for SnaplineControl.xaml
    /// </summary>
    public partial class SnapLineControl : UserControl, ISnapLineControl, IOverlayedControl
    {
        public SnapLineControl()
        {
            InitializeComponent();
        }
        #region IOverlayedControl Implementation

        /// <summary>
        /// Maximum z-order keeps the guide lines drawn above the overlay buttons.
        /// </summary>
        public int ZIndex => int.MaxValue;

        /// <summary>
        /// Show mode at the Plugins taskbar for Live mode
        /// </summary>
        public ShowMode LiveShowMode => ShowMode.NeverVisible;

        /// <summary>
        /// Show mode at the Plugins taskbar for synchronized Playback mode
        /// </summary>
        public ShowMode SyncBrowseShowMode => ShowMode.NeverVisible;

        /// <summary>
        /// Show mode at the Plugins taskbar for asynchronized Playback mode
        /// </summary>
        public ShowMode AsyncBrowseShowMode => ShowMode.NeverVisible;

        /// <summary>
        /// Show mode at the Plugins taskbar for Setup mode
        /// </summary>
        public ShowMode SetupShowMode => ShowMode.AlwaysVisible;

        /// <summary>
        /// User control for Windows Forms handling.
        /// </summary>
        public System.Windows.Forms.UserControl WindowsFormsControl => null;

        public System.Windows.Controls.UserControl WpfControl => this;

        /// <summary>
        /// Close down all used resources such as network connections or unmanaged memory.
        /// </summary>
        /// <remarks>
        /// Close is called when there is no more need for the control.
        /// </remarks>
        public void Close()
        {
        }
        #endregion // IOverlayedControl Implementation

        /// <summary>
        /// Position on the hosting canvas. It reads an undefined value if no position was ever set,
        /// because Canvas.GetLeft and GetTop return NaN in that case.
        /// </summary>
        public System.Drawing.Point SnapLinePosition
        {
            get
            {
                return new System.Drawing.Point((int)Canvas.GetLeft(this), (int)Canvas.GetTop(this));
            }

            set
            {
                Canvas.SetLeft(this, value.X);
                Canvas.SetTop(this, value.Y);
            }
        }

        /// <summary>
        /// A zero width or zero height here leaves the guide line with no visible area.
        /// </summary>
        public System.Drawing.Size SnapLineSize
        {
            get
            {
                return new System.Drawing.Size((int)Width, (int)Height);
            }

            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }
    }

}
