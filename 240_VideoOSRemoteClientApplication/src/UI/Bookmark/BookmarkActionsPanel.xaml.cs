/*
 * A bar of four bookmark action buttons (edit, delete, print, export). The host shows, hides,
 * enables and disables each button through write-only properties, and each click is passed on as a
 * plain event with this panel as sender. The static helpers do the actual work and take the
 * bookmark or camera as explicit arguments. Export hands a one-camera device list and a time range
 * to the action manager. Print fetches the nearest JPEG frame and opens a print dialog. Delete
 * asks for confirmation, removes the bookmark on the server and signals the change, and edit opens
 * a bookmark editor on the selected workroom.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using VideoOS.UI.Common.Forms;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Bookmark.resources;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ImageServer;
using VideoOS.Shared.ServerAPI;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Bookmark
{
    /// <summary>
    /// Interaction logic for BookmarkActionsPanel.xaml
    /// </summary>
    public partial class BookmarkActionsPanel : UserControl
    {
        public BookmarkActionsPanel()
        {
            InitializeComponent();
        }

        public event EventHandler EditButtonClickEvent;
        public event EventHandler DeleteButtonClickEvent;
        public event EventHandler PrintButtonClickEvent;
        public event EventHandler ExportButtonClickEvent;
        /// <summary>
        /// The state properties have setters only, so nothing can read back from the panel what a
        /// button currently shows.
        /// </summary>
        public Visibility EditButtonVisibility
        {
            set
            {
                _editButton.Visibility = value;
            }
        }

        public Visibility DeleteButtonVisibility
        {
            set
            {
                _deleteButton.Visibility = value;
            }
        }

        public Visibility PrintButtonVisibility
        {
            set
            {
                _printButton.Visibility = value;
            }
        }

        public Visibility ExportButtonVisibility
        {
            set
            {
                _exportButton.Visibility = value;
            }
        }

        public bool ExportButtonIsEnabled
        {
            set
            {
                _exportButton.IsEnabled = value;
            }
        }

        public bool EditButtonIsEnabled
        {
            set
            {
                _editButton.IsEnabled = value;
            }
        }

        public bool DeleteButtonIsEnabled
        {
            set
            {
                _deleteButton.IsEnabled = value;
            }
        }

        public bool PrintButtonIsEnabled
        {
            set
            {
                _printButton.IsEnabled = value;
            }
        }

        /// <summary>
        /// A general handler helper for exporting video of a camera
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        public static void HandleExportHelper(VideoOS.Shared.ServerAPI.Camera camera, DateTime startTime, DateTime endTime)
        {
            // The export action takes a device collection, so the single camera is wrapped in a
            // one-element list of its base type.
            IList<Device> devices = new List<Device>() { camera };
            ActionsManager.Invoke(typeof(ShowExportDialogDeviceBasedAction), devices, startTime, endTime);
        }

        public static void HandlePrintHelper(VideoOS.Shared.ServerAPI.Camera camera, DateTime time, VideoOS.Shared.ServerAPI.Bookmark bookmark)
        {
            System.Drawing.Bitmap image = null;
            DateTime imageTime = DateTime.Now;
            // Gets the stored frame nearest to the requested time for this camera's device; a null
            // result means no frame could be found.
            JPEGData jpegImage = ImageExporter.JPEGGetNearest(camera.DeviceId, time);
            if (jpegImage != null)
            {
                MemoryStream ms = new MemoryStream(jpegImage.Data);
                // A GDI+ bitmap built from a stream needs that stream for its whole lifetime, so
                // the decoded image is copied into an independent bitmap before the stream is
                // closed.
                System.Drawing.Bitmap decoded = new System.Drawing.Bitmap(ms);
                image = new System.Drawing.Bitmap(decoded);
                decoded.Dispose();
                ms.Close();
                ms.Dispose();
                // When a frame exists, the frame's own timestamp is printed instead of the
                // requested time.
                imageTime = jpegImage.Time;
            }
            else
            {
                // With no frame, the user decides whether to print anyway. Yes gives a 1x1
                // placeholder image so the dialog can still show the bookmark details; No leaves
                // image null and nothing is printed.
                var result = Utils.ShowMessageYesNoButtons(Strings.BookmarkActionPanelPrintProblemMessageBoxTitle, Strings.BookmarkActionPanelPrintProblemMessageBoxText, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1, null);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    image = new Bitmap(1, 1);
                    // Use the requested time since there is no image time to print
                    imageTime = time;
                }
            }
            if (image != null)
            {
                // The create the ViewModel to pass to the control
                SmartClientPrintDialogViewModel vm = new SmartClientPrintDialogViewModel(Application.ControllerManager)
                {
                    ProductNameText = OemResourceController.Instance.ProductNameWithVersionDisplayString,
                    CompanyNameText = OemResourceController.Instance.CompanyNameString,
                    FooterText = OemResourceController.Instance.CopyrightString,
                    ImageDateTime = imageTime.ToLocalTime(),
                    ImageSource = VideoOS.UI.Common.WPF.Utils.Converters.BitmapConverter.ConvertImageToBitmapSource(image),
                    CameraName = camera.Name,
                    Camera = camera,
                    Bookmark = bookmark
                };

                // The dialog is modal and owned by the WPF main window, so the call blocks until
                // it closes.
                SmartClientPrintDialog printControl = new SmartClientPrintDialog(vm, System.Windows.Application.Current.MainWindow);
                printControl.ShowDialog();
            }
        }

        public static void HandleDeleteHelper(VideoOS.Shared.ServerAPI.Bookmark bookmark)
        {
            // The bookmark's camera is looked up in the server configuration. If it is not found,
            // the helper returns silently without asking the user anything.
            VideoOS.Shared.ServerAPI.Camera bookmarkCam = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(bookmark.DeviceId);
            if (bookmarkCam != null)
            {
                // Puts the bookmark header into the localized confirmation text using the current
                // culture.
                string msg = string.Format(CultureInfo.CurrentCulture, Strings.BookmarkActionsPanelDeleteConfirmationMessageBoxText, bookmark.Header);
                var result = Utils.ShowMessageYesNoButtons(Strings.BookmarkActionsPanelDeleteConfirmationMessageBoxTitle, msg, null);
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    // Listeners are told about the deletion only when the server call reports
                    // success. The cast to the concrete controller gives access to
                    // SignalBookmarkChange.
                    if (Application.ControllerManager.ServerCommandController.BookmarkDelete(bookmark.ServerId, bookmark.Id, true))
                    {
                        ((ApplicationController)Application.ControllerManager.ApplicationController).SignalBookmarkChange(bookmark, VideoOS.RemoteClient.Application.Controllers.BookmarkChangeEventArgs.ChangeType.Delete);
                    }
                }
            }
        }

        /// <summary>
        /// Each click handler forwards the click as the matching public event, with this panel as
        /// sender. When no handler is subscribed, the click does nothing.
        /// </summary>
        private void _editButton_Click(object sender, RoutedEventArgs e)
        {
            if (EditButtonClickEvent != null)
            {
                EditButtonClickEvent.Invoke(this, new EventArgs());
            }
        }

        private void _deleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (DeleteButtonClickEvent != null)
            {
                DeleteButtonClickEvent.Invoke(this, new EventArgs());
            }
        }

        private void _printButton_Click(object sender, RoutedEventArgs e)
        {
            if (PrintButtonClickEvent != null)
            {
                PrintButtonClickEvent.Invoke(this, new EventArgs());
            }
        }

        private void _exportButton_Click(object sender, RoutedEventArgs e)
        {
            if (ExportButtonClickEvent != null)
            {
                ExportButtonClickEvent.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Opens the bookmark editor for a single bookmark in the currently selected workroom. The
        /// editor is a WPF window, and modeless keyboard interop lets it receive keyboard input
        /// while a Windows Forms message loop runs.
        /// </summary>
        internal static void HandleEditHelper(VideoOS.Shared.ServerAPI.Bookmark bookmark)
        {
            BookmarkEdit BookmarkEdit = new BookmarkEdit();
            BookmarkEdit.Initialize(Application.MainWindowManager.WorkroomController.SelectedWorkroom);
            ElementHost.EnableModelessKeyboardInterop(BookmarkEdit);
            BookmarkEdit.Edit(new List<VideoOS.Shared.ServerAPI.Bookmark>() { bookmark });
        }
    }
}
