/*
 * Lets the user pick one still frame from a camera's live video in a modal dialog.
 * ShowSnapshotWindow creates the window and calls Init with the camera, Window_Loaded connects a
 * hosted live-video control, and every frame it delivers passes through ImageReceived into a
 * rolling cache of the six newest frames. Pressing take-snapshots copies that cache into an
 * eleven-slot snapshot list, and later frames fill the remaining slots, so the middle slot is the
 * newest frame at the click, with five before and five after. SnapshotItem shows one frame, and
 * the previous and next buttons move through the list. Closing disposes every cached or snapshot
 * frame except the chosen one, which goes back to the caller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Platform;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;

namespace VideoOS.LPR.Plugin.Admin.VideoSource
{
    public partial class SnapshotItem
    {
        /// <summary>
        /// Kept beside the WPF image source so the getter can return the original System.Drawing
        /// image.
        /// </summary>
        System.Drawing.Image _drawingImage;
        public SnapshotItem()
        {
            InitializeComponent();
        }

        public System.Drawing.Image Image
        {
            get
            {
                return _drawingImage;
            }
            set
            {
                _drawingImage = value;
                // A null image clears the display and shows a white background, while a real frame
                // is converted for WPF and framed in black.
                if (_drawingImage == null)
                {
                    _image.Source = null;
                    _border.Background = Brushes.White;
                }
                else
                {
                    _image.Source = ImageToImageSourceConverter.Convert(_drawingImage);
                    _border.Background = Brushes.Black;
                }
            }
        }
    }

    [SuppressMessage("Microsoft.Design", "CA1001")]
    public partial class SnapshotWindow
    {
        /// <summary>
        /// Eleven slots keep the selected frame centred, with five on either side.
        /// </summary>
        const int SNAPSHOT_IMAGE_COUNT = 11;

        Item _cameraItem;
        /// <summary>
        /// Rolling window of the newest frames, trimmed in ImageReceived to at most (11 + 1) / 2 =
        /// 6 entries.
        /// </summary>
        System.Collections.Generic.List<System.Drawing.Image> _imageCache = new System.Collections.Generic.List<System.Drawing.Image>();

        System.Collections.Generic.List<System.Drawing.Image> _snapShotImages = new System.Collections.Generic.List<System.Drawing.Image>();
        /// <summary>
        /// Starts at 11 / 2 = 5, the middle slot.
        /// </summary>
        int _selectedSnapshotImageIndex = SNAPSHOT_IMAGE_COUNT / 2;
        LiveVideoUserControl _liveVideoUserControl;

        /// <summary>
        /// Blocks until the dialog closes; it returns null unless OK was pressed, because only
        /// _okButton_Click sets SnapshotImage.
        /// </summary>
        public static System.Drawing.Image ShowSnapshotWindow(Item cameraItem)
        {
            SnapshotWindow snapshotWindow = new SnapshotWindow();
            snapshotWindow.Init(cameraItem);
            snapshotWindow.ShowDialog();
            return snapshotWindow.SnapshotImage;
        }

        public System.Drawing.Image SnapshotImage { get; private set; }

        public SnapshotWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before the window loads, since Window_Loaded connects to this camera's
        /// FQID.
        /// </summary>
        public void Init(Item cameraItem)
        {
            _cameraItem = cameraItem;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _liveVideoUserControl = new LiveVideoUserControl();
            // Subscribes before Connect so the earliest frames also reach the cache.
            _liveVideoUserControl.FrameReceivedEvent += _liveVideoUserControl_FrameReceivedEvent;
            _liveVideoUserControl.BackColor = System.Drawing.Color.Black;
            _liveVideoUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            _previewWindowsFormsHost.Child = _liveVideoUserControl;

            _liveVideoUserControl.Connect(_cameraItem.FQID);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Unsubscribes and nulls the control first, so frames that arrive late are ignored by
            // the null check in ImageReceived.
            if (_liveVideoUserControl != null)
            {
                _liveVideoUserControl.FrameReceivedEvent -= _liveVideoUserControl_FrameReceivedEvent;
                _liveVideoUserControl.Disconnect();
                _liveVideoUserControl.Dispose();
                _liveVideoUserControl = null;
            }

            _previewWindowsFormsHost.Child = null;
            _previewWindowsFormsHost.Dispose();
            _previewWindowsFormsHost = null;

            foreach (System.Drawing.Image image in _imageCache)
            {
                // The chosen frame is skipped so the image returned to the caller is not disposed.
                if (image != SnapshotImage)
                {
                    image.Dispose();
                }
            }
            _imageCache.Clear();

            foreach (System.Drawing.Image image in _snapShotImages)
            {
                if (image != SnapshotImage)
                {
                    image.Dispose();
                }
            }
            _snapShotImages.Clear();
        }

        private void _liveVideoUserControl_FrameReceivedEvent(object sender, System.Drawing.Image image)
        {
            ImageReceived(image);
        }

        private void _takeSnapshotsButton_Click(object sender, RoutedEventArgs e)
        {
            _selectedSnapshotImageIndex = SNAPSHOT_IMAGE_COUNT / 2;
            // Copies the list so later trimming of the cache does not change the snapshot list.
            // The button is enabled only after the cache has been trimmed to 6 frames, so the list
            // starts with 6 entries and index 5 is valid.
            _snapShotImages = new System.Collections.Generic.List<System.Drawing.Image>(_imageCache);
            UpdateSnapshotImages();
            _okButton.IsEnabled = true;
        }

        private void _previousSnapshotButton_Click(object sender, RoutedEventArgs e)
        {
            _selectedSnapshotImageIndex--;
            UpdateSnapshotImages();
        }

        private void _nextSnapshotButton_Click(object sender, RoutedEventArgs e)
        {
            _selectedSnapshotImageIndex++;
            UpdateSnapshotImages();
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Is being called from 'xaml'")]
        private void _leftSnapshotItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_previousSnapshotButton.IsEnabled)
            {
                _previousSnapshotButton_Click(null, null);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Is being called from 'xaml'")]
        private void _rightSnapshotItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_nextSnapshotButton.IsEnabled)
            {
                _nextSnapshotButton_Click(null, null);
            }
        }

        private void _cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void _okButton_Click(object sender, RoutedEventArgs e)
        {
            // The index always points into the list, because next is only enabled when index + 1
            // is less than Count.
            SnapshotImage = _snapShotImages[_selectedSnapshotImageIndex];
            Close();
        }

        private void ImageReceived(System.Drawing.Image image)
        {
            if (_liveVideoUserControl != null)
            {
                _imageCache.Add(image);
                if (_imageCache.Count > (SNAPSHOT_IMAGE_COUNT + 1) / 2)
                {
                    // A frame already copied into the snapshot list may still be on screen, so it
                    // is dropped from the cache without being disposed.
                    if (!_snapShotImages.Contains(_imageCache[0]))
                    {
                        _imageCache[0].Dispose();
                    }
                    _imageCache.RemoveAt(0);
                    // Reached first on the 7th frame, so a snapshot can only be taken once the
                    // cache holds 6 frames.
                    _takeSnapshotsButton.IsEnabled = true;
                }

                // A non-empty list means a snapshot was taken. New frames are appended until there
                // are 11, and each one refreshes the view so the next button can turn on.
                if (_snapShotImages.Count > 0 &&
                    _snapShotImages.Count < SNAPSHOT_IMAGE_COUNT)
                {
                    _snapShotImages.Add(image);
                    UpdateSnapshotImages();
                }
            }
        }

        /// <summary>
        /// Example: index 5 with 6 frames shows [4] on the left and [5] in the centre. The right
        /// slot stays empty and next stays disabled until a 7th frame arrives.
        /// </summary>
        private void UpdateSnapshotImages()
        {
            if (_selectedSnapshotImageIndex == 0)
            {
                _leftSnapshotItem.Visibility = Visibility.Hidden;
                _previousSnapshotButton.IsEnabled = false;
            }
            else
            {
                _leftSnapshotItem.Visibility = Visibility.Visible;
                // Count >= index means the slot at index - 1 exists.
                if (_snapShotImages.Count >= _selectedSnapshotImageIndex)
                {
                    _previousSnapshotButton.IsEnabled = true;
                    _leftSnapshotItem.Image = _snapShotImages[_selectedSnapshotImageIndex - 1];
                }
                else
                {
                    _previousSnapshotButton.IsEnabled = false;
                    _leftSnapshotItem.Image = null;
                }
            }

            if (_snapShotImages.Count >= _selectedSnapshotImageIndex + 1)
            {
                _centerSnapshotItem.Image = _snapShotImages[_selectedSnapshotImageIndex];
            }
            else
            {
                _centerSnapshotItem.Image = null;
            }

            // The last slot, index 10, has no right neighbour.
            if (_selectedSnapshotImageIndex >= SNAPSHOT_IMAGE_COUNT - 1)
            {
                _rightSnapshotItem.Visibility = Visibility.Hidden;
                _nextSnapshotButton.IsEnabled = false;
            }
            else
            {
                _rightSnapshotItem.Visibility = Visibility.Visible;
                if (_snapShotImages.Count > _selectedSnapshotImageIndex + 1)
                {
                    _nextSnapshotButton.IsEnabled = true;
                    _rightSnapshotItem.Image = _snapShotImages[_selectedSnapshotImageIndex + 1];
                }
                else
                {
                    _nextSnapshotButton.IsEnabled = false;
                    _rightSnapshotItem.Image = null;
                }
            }
        }
    }
}
