/*
 * Code-behind for the notification window. The window fills the working-area height of a screen,
 * keeps a list selection while items remain, and can be dragged to the left or right edge of any
 * screen. During a drag the window is hidden and a translucent preview snaps to an edge strip one
 * window-width wide. A release on a strip stores the position in a static field that later windows
 * reuse. The window can also flash its taskbar button through FlashWindowEx.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Notification.resources;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.Converters;

#nullable enable
namespace VideoOS.RemoteClient.Application.UI.Notification
{
  public partial class PopupNotificationWindow : System.Windows.Window
  {
    /// <summary>
    /// Static, so a position chosen by dragging survives closing and is reused by the next window.
    /// Null until the first window is created.
    /// </summary>
    private static PopupNotificationWindow.StartupLocation? _startupLocation;
    private int _mostRecentSelectedIndex;
    private System.Windows.Window? _dragPreviewWindow;
    /// <summary>
    /// Screen point where the left button went down. A non-null value means tracking is active, and
    /// lost capture clears it.
    /// </summary>
    private Point? _initialMousePosition;
    private Point? _lastMousePosition;
    /// <summary>
    /// Set on each preview move. It is true only while the pointer is over the left or right edge
    /// strip.
    /// </summary>
    private bool _isValidMoveTarget;

    internal PopupNotificationWindow()
    {
      this.InitializeComponent();
      this.FlowDirection = LanguageControl.SelectedFlowDirection;
      this.SizeChanged += new SizeChangedEventHandler(this.PopupNotificationWindow_SizeChanged);
      System.Drawing.Rectangle rectangle;
      // Without a stored location, the screen containing (0,0) is used. Otherwise the screen
      // holding the stored top-left corner is used.
      if (!PopupNotificationWindow._startupLocation.HasValue)
        rectangle = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point(0, 0)).WorkingArea;
      else
        rectangle = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point((int) PopupNotificationWindow._startupLocation.Value.Left, (int) PopupNotificationWindow._startupLocation.Value.Top)).WorkingArea;
      System.Drawing.Rectangle workingArea = rectangle;
      // The default position is the right edge of the working area, inset by the right margin, or
      // x 0 for right-to-left layouts. Example: left 0, width 1920, window width 350 and right
      // margin 10 give Left 1560.
      if (!PopupNotificationWindow._startupLocation.HasValue)
        PopupNotificationWindow._startupLocation = new PopupNotificationWindow.StartupLocation?(new PopupNotificationWindow.StartupLocation()
        {
          Left = LanguageControl.SelectedFlowDirection == FlowDirection.RightToLeft ? 0.0 : (double) workingArea.Left + (double) workingArea.Width - this.Width - this.Margin.Right,
          Top = (double) workingArea.Top + this.Margin.Top
        });
      this.Left = PopupNotificationWindow._startupLocation.Value.Left;
      this.Top = PopupNotificationWindow._startupLocation.Value.Top;
      // Example: a working area 1040 high with top and bottom margins of 10 gives a window height
      // of 1020.
      this.Height = (double) workingArea.Height - this.Margin.Top - this.Margin.Bottom;
      this.Loaded += new RoutedEventHandler(this.PopupNotificationWindow_Loaded);
      this._notificationList.SelectionChanged += new SelectionChangedEventHandler(this._notificationList_SelectionChanged);
    }

    private void PopupNotificationWindow_SizeChanged(
      object sender,
      SizeChangedEventArgs e)
    {
      // Caps the list height so it fits below the header.
      this._notificationList.MaxHeight = this.ActualHeight - this._header.ActualHeight - this.Margin.Top;
    }

    private void _notificationList_SelectionChanged(
      object sender,
      SelectionChangedEventArgs e)
    {
      if (this._notificationList.SelectedIndex > -1)
      {
        this._mostRecentSelectedIndex = this._notificationList.SelectedIndex;
      }
      else
      {
        // When the selection is cleared, the last index is reselected, clamped to the new last
        // item. Example: index 4 of five items is removed, so index 3 is selected. With no items
        // left the value becomes -1.
        this._notificationList.SelectedIndex = Math.Min(this._mostRecentSelectedIndex, this._notificationList.Items.Count - 1);
      }
    }

    private void PopupNotificationWindow_Loaded(object sender, RoutedEventArgs e)
    {
      this._notificationList.SelectedIndex = 0;
      this.Icon = OemResourceController.Instance.ApplicationIcon;
      this.Title = string.Format((IFormatProvider) CultureInfo.CurrentCulture, Strings.NotificationWindowTitleFormat, (object) OemResourceController.Instance.CompanyNameString, (object) OemResourceController.Instance.PanelSectionHeader);
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      base.OnMouseDown(e);
      // Tracking starts only on a left press, when nothing is tracked yet and capture succeeds.
      // The point is kept in screen coordinates so later moves compare in the same space.
      if (e.LeftButton != MouseButtonState.Pressed || this._initialMousePosition.HasValue || !this.CaptureMouse())
        return;
      Point point = this.PointToScreen(e.GetPosition((IInputElement) null));
      this._lastMousePosition = this._initialMousePosition = new Point?(point);
    }

    protected override void OnLostMouseCapture(MouseEventArgs e)
    {
      base.OnLostMouseCapture(e);
      // Any loss of capture, including the release in OnMouseUp, clears both tracked positions.
      this._lastMousePosition = this._initialMousePosition = new Point?();
    }

    protected override void OnMouseUp(MouseButtonEventArgs e)
    {
      base.OnMouseUp(e);
      if (!this.IsMouseCaptured)
        return;
      this.ReleaseMouseCapture();
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if (e.LeftButton != MouseButtonState.Pressed || !this._initialMousePosition.HasValue)
        return;
      Point point = this.PointToScreen(e.GetPosition((IInputElement) null));
      // Movement within the system drag thresholds on both axes is ignored, and exceeding either
      // starts the drag. Example: with 4-pixel thresholds, a move of 3 by 3 is ignored and 5 by 0
      // starts a drag.
      if (SystemParameters.MinimumHorizontalDragDistance >= Math.Abs(point.X - this._initialMousePosition.Value.X) && SystemParameters.MinimumVerticalDragDistance >= Math.Abs(point.Y - this._initialMousePosition.Value.Y))
        return;
      // Capture passes to the preview, and the real window stays hidden until the drag ends.
      this.ReleaseMouseCapture();
      this.Visibility = Visibility.Hidden;
      // A borderless overlay in black at alpha 160, with this window's bounds and a 3-pixel border
      // in this window's brush.
      this._dragPreviewWindow = new System.Windows.Window()
      {
        WindowStyle = WindowStyle.None,
        Content = (object) new Border()
        {
          BorderBrush = this.BorderBrush,
          BorderThickness = new Thickness(3.0)
        },
        AllowsTransparency = true,
        Background = (System.Windows.Media.Brush) new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte) 160, (byte) 0, (byte) 0, (byte) 0)),
        Left = this.Left,
        Top = this.Top,
        Width = this.Width,
        Height = this.Height
      };
      this._dragPreviewWindow.Show();
      this._dragPreviewWindow.MouseMove += new MouseEventHandler(this._dragPreviewWindow_MouseMove);
      this._dragPreviewWindow.MouseUp += new MouseButtonEventHandler(this._dragPreviewWindow_MouseUp);
      this._dragPreviewWindow.LostMouseCapture += new MouseEventHandler(this._dragPreviewWindow_LostMouseCapture);
      // If the preview cannot capture the mouse, the drag is abandoned and the window restored.
      if (this._dragPreviewWindow.CaptureMouse())
        return;
      this._dragPreviewWindow.Close();
      this._dragPreviewWindow = (System.Windows.Window) null;
      this.Visibility = Visibility.Visible;
      this._initialMousePosition = new Point?();
      this._lastMousePosition = new Point?();
    }

    private void _dragPreviewWindow_MouseUp(
      object sender,
      MouseButtonEventArgs e)
    {
      this._dragPreviewWindow?.ReleaseMouseCapture();
    }

    private void _dragPreviewWindow_MouseMove(object sender, MouseEventArgs e)
    {
      Point point1 = this._dragPreviewWindow.PointToScreen(e.GetPosition((IInputElement) null));
      // The preview is repositioned only while it holds capture and a previous position exists.
      if (this._dragPreviewWindow != null && this._dragPreviewWindow.IsMouseCaptured && this._lastMousePosition.HasValue)
      {
        double x = point1.X;
        double y = point1.Y;
        System.Drawing.Rectangle workingArea = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point((int) point1.X, (int) point1.Y)).WorkingArea;
        // Example: with a working area from 0 to 1920 and a width of 350, x 200 snaps left, x 1700
        // snaps right and x 900 is invalid.
        if ((double) workingArea.Left <= x && x < (double) workingArea.Left + this.Width)
        {
          this._isValidMoveTarget = true;
          this._dragPreviewWindow.Left = (double) workingArea.Left;
          this._dragPreviewWindow.Height = (double) workingArea.Height;
          this._dragPreviewWindow.Top = (double) workingArea.Top;
          this._dragPreviewWindow.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        else if ((double) workingArea.Left + (double) workingArea.Width - this.Width <= x && x < (double) workingArea.Left + (double) workingArea.Width)
        {
          this._isValidMoveTarget = true;
          this._dragPreviewWindow.Left = (double) workingArea.Left + (double) workingArea.Width - this.Width;
          this._dragPreviewWindow.Height = (double) workingArea.Height;
          this._dragPreviewWindow.Top = (double) workingArea.Top;
          this._dragPreviewWindow.Cursor = System.Windows.Input.Cursors.Arrow;
        }
        else
        {
          // Elsewhere the preview follows the pointer at 300 pixels high with a no-entry cursor,
          // and a release here leaves the window where it was.
          this._isValidMoveTarget = false;
          this._dragPreviewWindow.Height = 300.0;
          this._dragPreviewWindow.Left = x;
          this._dragPreviewWindow.Top = y;
          this._dragPreviewWindow.Cursor = System.Windows.Input.Cursors.No;
        }
      }
      // Recorded after every move, so the next move has a previous position.
      this._lastMousePosition = new Point?(point1);
    }

    private void _dragPreviewWindow_LostMouseCapture(object sender, MouseEventArgs e)
    {
      if (this._dragPreviewWindow != null)
      {
        if (this._isValidMoveTarget)
        {
          // The margins are applied the same way as in the default right-edge placement, so the
          // stored value matches what the constructor would compute.
          PopupNotificationWindow._startupLocation = new PopupNotificationWindow.StartupLocation?(new PopupNotificationWindow.StartupLocation()
          {
            Left = this._dragPreviewWindow.Left - this.Margin.Right,
            Top = this._dragPreviewWindow.Top + this.Margin.Top
          });
          double val = this._dragPreviewWindow.Height - this.Margin.Top - this.Margin.Bottom;
          // The window is moved and resized only when something changed, and the first
          // notification is then reselected.
          if (PopupNotificationWindow._startupLocation.Value.Left != this.Left || this.Height != val || this.Top != PopupNotificationWindow._startupLocation.Value.Top)
          {
            this._notificationList.SelectedIndex = 0;
            this.Left = PopupNotificationWindow._startupLocation.Value.Left;
            this.Top = PopupNotificationWindow._startupLocation.Value.Top;
            this.Height = val;
          }
        }
        this._dragPreviewWindow.Close();
        this._dragPreviewWindow = (System.Windows.Window) null;
      }
      // Runs whether or not a preview existed, so the window always reappears and tracking is
      // cleared.
      this.Visibility = Visibility.Visible;
      this._initialMousePosition = new Point?();
      this._lastMousePosition = new Point?();
    }

    private void Close_Executed(object sender, ExecutedRoutedEventArgs e) => this.Close();

    private void Restore_Executed(object sender, ExecutedRoutedEventArgs e) => this.WindowState = WindowState.Normal;

    private void Minimize_Executed(object sender, ExecutedRoutedEventArgs e) => this.WindowState = WindowState.Minimized;

    private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      Controllers.ApplicationController.ApplicationController.ShowHelp(31);
      e.Handled = true;
    }

    /// <summary>
    /// Flashes the window's task bar button until the window comes to the foreground.
    /// </summary>
    internal void Flash()
    {
      // cbSize must equal the marshalled struct size for FlashWindowEx. The flags are combined
      // with bitwise OR, and uCount is set to its maximum.
      var flashInfo = new FLASHWINFO
      {
        cbSize = (uint) System.Runtime.InteropServices.Marshal.SizeOf(typeof (FLASHWINFO)),
        hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle,
        dwFlags = FLASHW_ALL | FLASHW_TIMERNOFG,
        uCount = uint.MaxValue,
        dwTimeout = 0
      };
      FlashWindowEx(ref flashInfo);
    }

    private const uint FLASHW_ALL = 3;
    private const uint FLASHW_TIMERNOFG = 12;

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

    private struct FLASHWINFO
    {
      public uint cbSize;
      public IntPtr hwnd;
      public uint dwFlags;
      public uint uCount;
      public uint dwTimeout;
    }

    private struct StartupLocation
    {
      public double Left;
      public double Top;
    }
  }
}
