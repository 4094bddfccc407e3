using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.DragDrop
{
    /// <summary>
    /// The ghost of a dragged view item: a borderless see-through window that follows the mouse pointer with a picture of
    /// the item and its overlay, dimmed where the item may not be dropped.
    /// </summary>
    internal class DragWindow : Window
    {
        /// <summary>
        /// What a drop where the pointer is would do.
        /// </summary>
        internal enum GhostMessageType
        {
            None,
            NotAllowed,
            Replace,
            Swap
        }

        private readonly ViewItemDragStartLocation _dragStartLocation;
        private readonly Image _ghostImage = new Image();
        private readonly Image _ghostOverlayImage = new Image();
        private GhostMessageType _messageType;

        internal DragWindow(ViewItemDragStartLocation dragStartLocation)
        {
            _dragStartLocation = dragStartLocation;
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ShowInTaskbar = false;
            ShowActivated = false;
            Topmost = true;
            IsHitTestVisible = false;
            SizeToContent = SizeToContent.WidthAndHeight;
            Opacity = 0.7;
            var grid = new Grid();
            grid.Children.Add(_ghostImage);
            grid.Children.Add(_ghostOverlayImage);
            Content = grid;
            SizeChanged += (sender, e) => UpdateWindowPosition();
        }

        internal BitmapSource GhostImage
        {
            get => _ghostImage.Source as BitmapSource;
            set => _ghostImage.Source = value;
        }

        internal BitmapSource GhostOverlayImage
        {
            get => _ghostOverlayImage.Source as BitmapSource;
            set => _ghostOverlayImage.Source = value;
        }

        internal GhostMessageType MessageType
        {
            get => _messageType;
            set
            {
                _messageType = value;
                _ghostImage.Opacity = value == GhostMessageType.NotAllowed ? 0.3 : 1.0;
            }
        }

        /// <summary>
        /// Moves the ghost to the mouse pointer, wherever it is on the screens: a ghost dragged by its header bar hangs
        /// from the pointer at its top edge, one dragged by its toolbar's handle is held at its middle.
        /// </summary>
        internal void UpdateWindowPosition()
        {
            var pointer = System.Windows.Forms.Cursor.Position;
            var source = PresentationSource.FromVisual(this);
            Point position = source?.CompositionTarget != null
                ? source.CompositionTarget.TransformFromDevice.Transform(new Point(pointer.X, pointer.Y))
                : new Point(pointer.X, pointer.Y);
            Left = position.X - ActualWidth / 2;
            Top = _dragStartLocation == ViewItemDragStartLocation.ViewItemHeaderBar ? position.Y : position.Y - ActualHeight / 2;
        }
    }
}
