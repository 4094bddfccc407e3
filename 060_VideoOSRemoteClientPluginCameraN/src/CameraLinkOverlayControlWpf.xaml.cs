/*
 * Draws one camera link as a small rotated camera icon on a parent canvas, placed by coordinates
 * relative to the parent and turned by a given angle. The constructor stores the position and the
 * angle. The Loaded handler picks the icon, applies the rotation, hooks the parent's SizeChanged
 * and places the control, and every later parent resize runs the placement again. Mouse enter,
 * leave and left-click on the control are raised again as the overlay events, while Highlight
 * changes only the border. Close unhooks the Loaded and parent resize handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
    /// <summary>
    /// Interaction logic for CameraLinkOverlayControlWpf.xaml
    /// </summary>
    public partial class CameraLinkOverlayControlWpf : UserControl, IOverlayedControl, ICameraLinkOverlayControl
    {
        /// <summary>
        /// Each event starts with an empty handler, so the mouse handlers below can call Invoke
        /// without a null check.
        /// </summary>
        public event EventHandler OverlayClick = (a, b) => { };
        public event EventHandler OverlayMouseEnter = (a, b) => { };
        public event EventHandler OverlayMouseLeave = (a, b) => { };
        /// <summary>
        /// Both icons are loaded once in the static constructor and shared by every instance.
        /// </summary>
        private static BitmapImage _staticCameraNormalImage;
        private static BitmapImage _staticCameraCenterImage;

        /// <summary>
        /// Position as a fraction of the parent's square drawing area, where 0.5 is its centre; set
        /// once in the constructor.
        /// </summary>
        private readonly double _relativeX;
        private readonly double _relativeY;
        /// <summary>
        /// Applied at load as the icon's rotation in degrees.
        /// </summary>
        private readonly double _angle;
        private readonly double _distance;

        static CameraLinkOverlayControlWpf()
        {
            _staticCameraNormalImage = new BitmapImage();
            _staticCameraNormalImage.BeginInit();
            // OnLoad reads the whole image at EndInit, and Freeze makes it read-only so one
            // instance can be shared by all controls and across threads.
            _staticCameraNormalImage.CacheOption = BitmapCacheOption.OnLoad;
            _staticCameraNormalImage.UriSource = new Uri("pack://application:,,,/VideoOS.RemoteClient.Plugin.CameraNavigation;component/Resources/Icons/camerapointing_wpf.png");
            _staticCameraNormalImage.EndInit();
            _staticCameraNormalImage.Freeze();

            _staticCameraCenterImage = new BitmapImage();
            _staticCameraCenterImage.BeginInit();
            _staticCameraCenterImage.CacheOption = BitmapCacheOption.OnLoad;
            _staticCameraCenterImage.UriSource = new Uri("pack://application:,,,/VideoOS.RemoteClient.Plugin.CameraNavigation;component/Resources/Icons/camerapointingcenter_wpf.png");
            _staticCameraCenterImage.EndInit();
            _staticCameraCenterImage.Freeze();
        }

        public CameraLinkOverlayControlWpf(double relativeX, double relativeY, double angle, double distanceFromCenter)
        {
            InitializeComponent();
            _relativeX = relativeX;
            _relativeY = relativeY;
            _angle = angle;
            _distance = distanceFromCenter;
            // UpdateLocation also uses this 21 x 21 size to centre the icon on its computed point.
            Width = 21;
            Height = 21;
            Loaded += CameraLinkOverlayControlWpf_Loaded;
        }

        #region ICameraLinkOverlayControl interface

        public Camera Camera { get; set; }

        public string OverlayToolTip
        {
            set { ToolTip = value; }
        }

        /// <summary>
        /// Read only when the control loads, so it must be set before then to get the centre icon.
        /// </summary>
        public bool CenterCamera { get; set; }

        public bool Highlight
        {
            set
            {
                // Highlighted links get a 2 pixel red border, and the rest get a 1 pixel white
                // one.
                _border.BorderBrush = value ? Brushes.Red : Brushes.White;
                _border.BorderThickness = value ? new Thickness(2) : new Thickness(1);
            }
        }
        #endregion

        #region IOverlayedControl interface

        /// <summary>
        /// The overlay z-index.
        /// </summary>
        public int ZIndex => 10;

        /// <summary>
        /// How will the overlay behave when showing live video
        /// </summary>
        public ShowMode LiveShowMode => ShowMode.None;

        /// <summary>
        /// How will the overlay behave when browsing video synchronously
        /// </summary>
        public ShowMode SyncBrowseShowMode => ShowMode.None;

        /// <summary>
        /// How will the overlay behave when browsing video asynchronously
        /// </summary>
        public ShowMode AsyncBrowseShowMode => ShowMode.None;

        /// <summary>
        /// How will the overlay behave in setup mode (show/hide use case selection)
        /// </summary>
        public ShowMode SetupShowMode => ShowMode.Edit;

        /// <summary>
        /// When setting up the layout of overlayed controls for a ViewItem
        /// </summary>
        public System.Windows.Forms.UserControl WindowsFormsControl => null;

        /// <summary>
        /// Interface to the WPF control
        /// </summary>
        public UserControl WpfControl => this;

        public void Close()
        {
            // Undoes both subscriptions made by the constructor and the Loaded handler.
            Loaded -= CameraLinkOverlayControlWpf_Loaded;
            ((FrameworkElement)Parent).SizeChanged -= Parent_SizeChanged;
        }
        #endregion

        /// <summary>
        /// Runs on each load: it subscribes to the parent's resizes, picks the icon from
        /// CenterCamera, rotates it by the stored angle and places the control.
        /// </summary>
        private void CameraLinkOverlayControlWpf_Loaded(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement) Parent).SizeChanged += Parent_SizeChanged;
            _image.Source = CenterCamera ? _staticCameraCenterImage : _staticCameraNormalImage;
            _imageRotateTransform.Angle = _angle;

            UpdateLocation();
        }

        private void Parent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateLocation();
        }

        private void CameraLinkOverlayControlWpf_OnMouseEnter(object sender, MouseEventArgs e)
        {
            OverlayMouseEnter.Invoke(this, EventArgs.Empty);
        }

        private void CameraLinkOverlayControlWpf_OnMouseLeave(object sender, MouseEventArgs e)
        {
            OverlayMouseLeave.Invoke(this, EventArgs.Empty);
        }

        private void CameraLinkOverlayControlWpf_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OverlayClick.Invoke(this, EventArgs.Empty);
        }

        private void UpdateLocation()
        {
            // Until the control is attached to a parent there is nothing to place it against.
            if(Parent == null)
                return;

            double w = ((FrameworkElement)Parent).ActualWidth;
            double h = ((FrameworkElement)Parent).ActualHeight;

            // Positions are mapped into a centred square 100 pixels smaller than the parent's
            // shorter side. Example: a 600 x 400 parent gives size 300 and margins (600-300)/2 =
            // 150 and (400-300)/2 = 50, so relativeX 1 gives left 450 and relativeY 0 gives top
            // 50.
            var size = Math.Min(w, h);
            size -= 100; //to make sure all camera positions fits properly (otherwise left/top could go <0 and not notice)
            double left = size * _relativeX + (w-size) / 2;
            double top = size * _relativeY + (h-size) / 2;

            // Keeps a point on the same side of the centre as its relative coordinate. This
            // matters when the parent is under 100 pixels and size goes negative. Example: an 80 x
            // 80 parent gives size -20, so relativeX 1 yields left 30, which is moved to 40.
            if (_relativeX > 0.5 && left < w / 2)
                left = w / 2;
            else if(_relativeX < 0.5 && left > w / 2)
                left = w / 2;

            if (_relativeY > 0.5 && top < h / 2)
                top = h / 2;
            else if (_relativeY < 0.5 && top > h / 2)
                top = h / 2;

            // Shifts from the icon's centre point to its top-left corner, by half of 21.
            left -= Width / 2;
            top -= Height / 2;

            // Casting to int drops the fraction, so 439.5 becomes 439.
            Canvas.SetLeft(this, (int)left);
            Canvas.SetTop(this, (int)top);
        }
    }
}
