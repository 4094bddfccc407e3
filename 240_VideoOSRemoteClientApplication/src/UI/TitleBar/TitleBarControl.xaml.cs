using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace VideoOS.RemoteClient.Application.UI.TitleBar
{
    /// <summary>
    /// Interaction logic for TitleBarControl.xaml
    /// </summary>
    public partial class TitleBarControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TitleBarControl"/> class.
        /// </summary>
        public TitleBarControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts a window drag from any left press on the title bar that the icon image does not
        /// handle itself.
        /// </summary>
        private void UIComponentControlBase_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // GetWindow returns null when the control is not hosted in a Window, so both handlers
            // must tolerate a missing window.
            var window = Window.GetWindow(this);
            // DragMove throws InvalidOperationException unless the left button is down, so the
            // button state is checked again here rather than trusted from the event.
            if (window != null && Mouse.LeftButton == MouseButtonState.Pressed)
                window.DragMove();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "The event handler is in fact called but FxCop failed to discover the reference.")]
        private void TitleBarControl_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The position is relative to this control, which is why ShowSystemCommandMenu
            // converts it to screen coordinates itself.
            Point point = Mouse.GetPosition(this);

            ShowSystemCommandMenu(point);
        }

        /// <summary>
        /// Opens the system command menu of the hosting window at a point given in this control's
        /// coordinates. It does nothing when there is no hosting window.
        /// </summary>
        private void ShowSystemCommandMenu(Point location)
        {
            var window = Window.GetWindow(this);
            if (window == null)
                return;

            // The native message expects screen coordinates. PointToScreen throws if the control
            // is not connected to a presentation source, so this runs only after the window check.
            Point screenCoord = PointToScreen(location);

            // Show system menu
            var interopHelper = new System.Windows.Interop.WindowInteropHelper(window);
            // Handle is IntPtr.Zero while the window has no native window yet. In that case the
            // message has no target.
            IntPtr hWnd = interopHelper.Handle;

            // Packs Y into the high 16 bits and X into the low 16 bits. Shift binds tighter than
            // &, and & tighter than |, so masking X keeps a negative X from overwriting the Y
            // bits. For example, X=100 and Y=50 give (50 << 16) | 100 = 3276900.
            var nResult = new IntPtr((int)screenCoord.Y << 16 | (int)screenCoord.X & 0xFFFF);
            // SendMessage is synchronous, so this handler does not return until the menu is
            // dismissed.
            NativeMethods.SendMessage(hWnd, 0x313u, IntPtr.Zero, nResult);
        }

        /// <summary>
        /// A click on the icon image opens the menu anchored at the control's top-left corner
        /// instead of at the cursor.
        /// </summary>
        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Point (0, 0) is the top-left of this control, not of the screen.
            ShowSystemCommandMenu(new Point(0, 0));
        }
    }

    /// <summary>
    /// <see cref="DependencyProperty"/>s used to hold the icon images for <see cref="Button"/> and <see cref="ToggleButton"/>.
    /// </summary>
    public static class BackgroundImage
    {
        /// <summary>
        /// #1.
        /// </summary>
        public static readonly DependencyProperty NormalImageProperty =
            DependencyProperty.RegisterAttached("NormalImage", typeof(ImageSource), typeof(BackgroundImage));

        /// <summary>
        /// #2.
        /// </summary>
        public static readonly DependencyProperty MouseOverImageProperty =
            DependencyProperty.RegisterAttached("MouseOverImage", typeof(ImageSource), typeof(BackgroundImage));

        /// <summary>
        /// #3.
        /// </summary>
        public static readonly DependencyProperty PressedImageProperty =
            DependencyProperty.RegisterAttached("PressedImage", typeof(ImageSource), typeof(BackgroundImage));

        /// <summary>
        /// #4.
        /// </summary>
        public static readonly DependencyProperty DisabledImageProperty =
            DependencyProperty.RegisterAttached("DisabledImage", typeof(ImageSource), typeof(BackgroundImage));

        /// <summary>
        /// Gets the image to use in normal state.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// The <see cref="ImageSource"/> used as the icon.
        /// </returns>
        public static ImageSource GetNormalImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(NormalImageProperty);
        }

        /// <summary>
        /// Sets the image to use in normal state.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="DependencyObject"/> to set image on.
        /// </param>
        /// <param name="value">
        /// The <see cref="ImageSource"/> used as the icon.
        /// </param>
        public static void SetNormalImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(NormalImageProperty, value);
        }

        /// <summary>
        /// Gets the image to use in mouse over state.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="DependencyObject"/> to get image from.
        /// </param>
        /// <returns>
        /// The <see cref="ImageSource"/> used as the icon.
        /// </returns>
        public static ImageSource GetMouseOverImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(MouseOverImageProperty);
        }

        /// <summary>
        /// Sets the image to use in mouse over state.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="DependencyObject"/> to set image on.
        /// </param>
        /// <param name="value">
        /// The <see cref="ImageSource"/> used as the icon.
        /// </param>
        public static void SetMouseOverImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(MouseOverImageProperty, value);
        }

        /// <summary>
        /// Gets the image to use in pressed state.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="DependencyObject"/> to get image from.
        /// </param>
        /// <returns>
        /// The <see cref="ImageSource"/> used as the icon.
        /// </returns>
        public static ImageSource GetPressedImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(PressedImageProperty);
        }

        /// <summary>
        /// Sets the image to use in pressed state.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="DependencyObject"/> to set image on.
        /// </param>
        /// <param name="value">
        /// The <see cref="ImageSource"/> used as the icon.
        /// </param>
        public static void SetPressedImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(PressedImageProperty, value);
        }

        /// <summary>
        /// Gets the image to use in disabled state.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="DependencyObject"/> to get image from.
        /// </param>
        /// <returns>
        /// The <see cref="ImageSource"/> used as the icon.
        /// </returns>
        public static ImageSource GetDisabledImage(DependencyObject obj)
        {
            return (ImageSource)obj.GetValue(DisabledImageProperty);
        }

        /// <summary>
        /// Sets the image to use in disabled state.
        /// </summary>
        /// <param name="obj">
        /// The <see cref="DependencyObject"/> to set image on.
        /// </param>
        /// <param name="value">
        /// The <see cref="ImageSource"/> used as the icon.
        /// </param>
        public static void SetDisabledImage(DependencyObject obj, ImageSource value)
        {
            obj.SetValue(DisabledImageProperty, value);
        }    
    }
}
