/*
 * Implements a wizard page where the user gathers a set of same-sized snapshots, either captured
 * from a camera's live feed or loaded from image files. PageShown fills an observable list of
 * SnapshotModel items from the Snapshots property and builds a fresh capture control for
 * CameraItem. PageHided writes the list back to Snapshots unless the wizard was cancelled, then
 * empties it. All additions go through AddSnapshots, which enforces one common image size. Every
 * change to the list turns forward navigation on or off, depending on whether any snapshot
 * remains.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using Microsoft.Win32;
using VideoOS.LPR.Common.Domain;
using VideoOS.LPR.Common.UI.Wizard;
using VideoOS.LPR.Plugin.Admin.VideoSource;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Wizard.WizardPages
{
    internal partial class SelectSnapshotsWizardPage : WizardPage
    {
        #region Private members

        #region Event handlers

        private void _selectSnapshotUserControl_CurrentSnapshotChanged(object sender, EventArgs e)
        {
            // The Add button is usable only while the capture control holds a snapshot, so the add
            // handler never wraps a null image.
            _addSnapshotButton.IsEnabled = _selectSnapshotUserControl.CurrentSnapshot != null;
        }

        private void _selectSnapshotUserControl_IsCaptureModeChanged(object sender, EventArgs e)
        {
            // Shows the live-feed label while capturing and the paused label otherwise; PageShown
            // calls this with null arguments to set the initial text.
            _liveFeedSectionLabelTextBlock.Text = _selectSnapshotUserControl.IsCaptureMode
                ? Plugin.Resources.Strings.WizardPageSelectSnapshots_LiveFeedSectionLabel
                : Plugin.Resources.Strings.WizardPageSelectSnapshots_LiveFeedSectionPausedLabel;
        }

        private void _addSnapshotButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Wraps the single current snapshot in a list so it passes the same size checks as a
            // batch from the file dialog.
            bool added = AddSnapshots(new List<JpegImageData> { _selectSnapshotUserControl.CurrentSnapshot });

            // Disable the Add button once the snapshot has been added; keep it enabled if the insert failed
            _addSnapshotButton.IsEnabled = !added;
        }

        private void SnapshotDelete_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Sender will be the delete grid - the DataContext of which will be the SnapshotModel to remove
            FrameworkElement element = sender as FrameworkElement;
            if (element != null)
            {
                SnapshotModel model = element.DataContext as SnapshotModel;
                if (model != null)
                {
                    // IndexOf returns -1 if the model is no longer in the list, and RemoveSnapshot
                    // ignores negative indexes.
                    RemoveSnapshot(_snapshotModels.IndexOf(model));
                }
            }
        }

        private void _snapshotModels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Runs on every add, remove and clear, so the Clear in PageHided also turns forward
            // navigation off.
            EnableForwardNavigation = _snapshotModels.Any();
        }

        /// <summary>
        /// List item wrapping a Snapshot; ImageSource reads through to the snapshot's JPEG data on
        /// each get, so Snapshot must be set before it is read.
        /// </summary>
        private class SnapshotModel
        {
            public Snapshot Snapshot { get; set; }
            
            public ImageSource ImageSource
            {
                get { return Snapshot.JpegImageData.ImageSource; }
            } 
        }

        private void _browseButton_OnClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog
            {
                Title = Plugin.Resources.Strings.SelectSnapshotUserControl_SelectImageDialogTitle,
                Filter = 
                    "All image types|*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.bmp;*.gif;*.tif;*.tiff" +
                    "|JPEG (*.jpg;*.jpeg;*.jpe;*.jfif)|*.jpg;*.jpeg;*.jpe;*.jfif" +
                    "|PNG (*.png)|*.png" +
                    "|BMP (*.bmp)|*.bmp" +
                    "|GIF (*.gif)|*.gif" +
                    "|TIFF (*.tif;*.tiff)|*.tif;*.tiff",

                Multiselect = true,
                RestoreDirectory = true
            };

            // ShowDialog returns a nullable bool, so comparing with true treats both cancel and
            // null as no selection.
            if (openFileDialog.ShowDialog() == true)
            {
                List<JpegImageData> jpegImageDatas = new List<JpegImageData>();
                foreach (string fileName in openFileDialog.FileNames)
                {
                    try
                    {
                        // A file that fails to load is reported and skipped, and the remaining
                        // files are still offered to AddSnapshots, which may reject the whole
                        // batch if their sizes differ.
                        jpegImageDatas.Add(new JpegImageData(System.Drawing.Image.FromFile(fileName)));
                    }
                    catch (Exception)
                    {
                        MessageBox.Show(
                            string.Format(CultureInfo.InvariantCulture,
                                Plugin.Resources.Strings.SelectSnapshotWizardPage_SelectImageloadFailedText,
                                fileName),
                                Plugin.Resources.Strings.SelectSnapshotWizardPage_SelectImageloadFailedTitle);
                    }
                }
                // If every file failed, the list is empty and AddSnapshots returns false without a
                // message.
                AddSnapshots(jpegImageDatas);
            }
        }

        private void HelpHyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            ClientControl.Instance.ShowHelp((System.Windows.Forms.Control)null, 10975);
        }

        private void ListBoxImage_OnLoaded(object sender, RoutedEventArgs e)
        {
            Image image = sender as Image;
            // Fits the image to its parent's width and keeps the aspect ratio. For example, a
            // parent 200 wide and an image laid out at 400x300 give a width of 200 and a height of
            // 200 * (300 / 400) = 150.
            image.Width = ((FrameworkElement)image.Parent).ActualWidth;
            image.Height = image.Width * (image.ActualHeight / image.ActualWidth);
        }

        #endregion

        /// <summary>
        /// Returns true only when every image was appended. It returns false for a null or empty
        /// list, for a batch with mixed sizes, or when the user declines to replace existing
        /// snapshots of another size. In those cases nothing is added.
        /// </summary>
        private bool AddSnapshots(List<JpegImageData> jpegImageDatas)
        {
            if (jpegImageDatas == null || !jpegImageDatas.Any())
            {
                return false;
            }

            // The first image's size is the reference. A batch of 640x480 and 800x600 fails here
            // before any existing snapshot is touched.
            System.Drawing.Size imageSize = jpegImageDatas[0].Size;

            // Verify all the image's have the same size
            foreach (JpegImageData jpegImageData in jpegImageDatas)
            {
                if (imageSize != jpegImageData.Size)
                {
                    MessageBox.Show(
                        Plugin.Resources.Strings.WizardPageSelectSnapshots_AddedShapshotsDifferentDimensionsMessageBoxMessage,
                        Plugin.Resources.Strings.WizardPageSelectSnapshots_AddedShapshotsDifferentDimensionsMessageBoxTitle);
                    return false;
                }
            }

            // Verify whether to break apart the other images either if we are adding new images or a new image
            if (_snapshotModels.Any() && imageSize != _snapshotModels[0].Snapshot.JpegImageData.Size)
            {
                MessageBoxResult result = MessageBox.Show(
                    Plugin.Resources.Strings.WizardPageSelectSnapshots_CurrentAndAddedSnapshotsDifferentDimentionsMessageBoxMessage,
                    Plugin.Resources.Strings.WizardPageSelectSnapshots_CurrentAndAddedSnapshotsDifferentDimentionsMessageBoxTitle,
                    MessageBoxButton.YesNo);

                if( result == MessageBoxResult.Yes)
                {
                    // Clearing first means the list never mixes sizes; only the first model needs
                    // checking, because the list always holds a single size.
                    _snapshotModels.Clear();
                }
                else
                {
                    return false;
                }
            }

            foreach (JpegImageData jpegImageData in jpegImageDatas)
            {
                _snapshotModels.Add(new SnapshotModel
                {
                    Snapshot = new Snapshot(jpegImageData)
                });
            }

            // Ensure the last image inserted is selected
            _snapshotListBox.SelectedItem = _snapshotModels.Last();
            // SelectedItem is set first, so ScrollIntoView brings the newest snapshot into view.
            _snapshotListBox.ScrollIntoView(_snapshotListBox.SelectedItem);

            return true;
        }

        private void RemoveSnapshot(int selectedIndex)
        {
            if (selectedIndex >= 0)
            {
                _snapshotModels.RemoveAt(selectedIndex);

                if (_snapshotModels.Any())
                {
                    // Selects the item that moved into the removed slot, or the new last item. For
                    // example, removing index 2 of three leaves two items, and Math.Min(2, 1)
                    // selects index 1.
                    _snapshotListBox.SelectedIndex = Math.Min(selectedIndex, _snapshotModels.Count - 1);
                    _snapshotListBox.ScrollIntoView(_snapshotListBox.SelectedItem);
                }
            }
        }

        #endregion

        #region Public methods and constructors and properties

        public SelectSnapshotsWizardPage()
        {
            InitializeComponent();

            // Subscribing before any item is added keeps forward navigation in step with the list
            // from its first change.
            _snapshotModels.CollectionChanged += _snapshotModels_CollectionChanged;

            _snapshotListBox.ItemsSource = _snapshotModels;

            EnableBackwardNavigation = true;
            // Forward navigation stays off until the collection handler sees at least one
            // snapshot.
            EnableForwardNavigation = false;
            EnableWizardCancellation = true;

            _descriptionTextBlock.Text = string.Format(CultureInfo.InvariantCulture,
                Plugin.Resources.Strings.WizardPageSelectSnapshots_Description,
                "MeltaLio Smart Client");
        }

        public Item CameraItem { get; set; }

        /// <summary>
        /// Must be set before PageShown, which iterates it; PageHided replaces it with a new
        /// collection rather than changing the old one.
        /// </summary>
        public Collection<Snapshot> Snapshots { get; set; }
        #endregion

        #region Overridden methods and properties
        public override bool ApproveNavigation(NavigationType navigationType)
        {
            // Always allows navigation; the empty-list case is already covered by disabling
            // forward navigation.
            return true;
        }

        public override void PageShown(NavigationType navigationType)
        {
            // Each snapshot passed in raises CollectionChanged, so a non-empty Snapshots enables
            // forward navigation at once.
            foreach (Snapshot snapshot in Snapshots)
            {
                _snapshotModels.Add( new SnapshotModel
                {
                    Snapshot = snapshot
                });
            }

            _addSnapshotButton.IsEnabled = false;

            // A new capture control is built each time the page is shown, so CameraItem can change
            // between visits; PageHided removes the previous one from the grid.
            _selectSnapshotUserControl = new SelectSnapshotUserControl(CameraItem);
            _selectSnapshotUserControl.ImageMaxWidth = 430;
            _selectSnapshotUserControl.ImageMaxHeight = 325;
            _selectSnapshotUserControl.CurrentSnapshotChanged += _selectSnapshotUserControl_CurrentSnapshotChanged;
            _selectSnapshotUserControl.IsCaptureModeChanged += _selectSnapshotUserControl_IsCaptureModeChanged;

            _selectSnapshotControlGrid.Children.Add(_selectSnapshotUserControl);

            _selectSnapshotUserControl_IsCaptureModeChanged(null, null);
        }

        public override void PageHided(NavigationType navigationType)
        {
            if (navigationType != NavigationType.WizardCancellation)
            {
                // The models are copied into a new list before the Clear below, so the collection
                // handed out keeps its items.
                Snapshots =
                    new Collection<Snapshot>(
                        _snapshotModels.Select(x => x.Snapshot).ToList());
            }

            // Emptied on every exit so the next PageShown does not add the same snapshots twice.
            _snapshotModels.Clear();

            if (_selectSnapshotUserControl != null)
            {
                _selectSnapshotUserControl.CurrentSnapshotChanged -= _selectSnapshotUserControl_CurrentSnapshotChanged;
                _selectSnapshotControlGrid.Children.Clear();
            }
        }
        #endregion

        /// <summary>
        /// Backs the list box through ItemsSource; its order is the order in which the snapshots
        /// are returned.
        /// </summary>
        private readonly ObservableCollection<SnapshotModel> _snapshotModels =
            new ObservableCollection<SnapshotModel>();
        private SelectSnapshotUserControl _selectSnapshotUserControl;
    }
}
