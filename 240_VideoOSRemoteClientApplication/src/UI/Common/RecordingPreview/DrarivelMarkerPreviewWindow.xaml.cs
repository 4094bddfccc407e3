/*
 * Shows a preview control in a popup with a header row for the source name and a close element.
 * The constructor accepts either a Windows Forms user control or a WPF user control, places it in
 * the content area and sizes the popup to the content plus the header row and borders. A Windows
 * Forms control is wrapped in a WindowsFormsHost sized to its preferred size. Show centers the
 * popup on a point and registers it with the application's theme controller before opening it, and
 * Close only hides it by clearing IsOpen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Threading;

using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Common.RecordingPreview
{
    /// <summary>
    /// Interaction logic for DrarivelMarkerPreviewWindow.xaml
    /// </summary>
    public partial class DrarivelMarkerPreviewWindow : Popup, IMarkerPreviewWindow
    {
        #region Constructors

        /// <summary>
        /// If innerControl is neither kind of user control, the content area stays empty and Width
        /// and Height are left as the XAML defines them.
        /// </summary>
        public DrarivelMarkerPreviewWindow([NotNull] IEmbeddedWindowManager embeddedWindowManager, string sourceName, object innerControl)
        {
            InitializeComponent();
            // Throws through NullCheck before the manager is stored, so EmbeddedWindowManager is
            // never null once construction succeeds.
            embeddedWindowManager.NullCheck();
            EmbeddedWindowManager = embeddedWindowManager;

            _sourceNameTextBlock.Text = sourceName;

            var innerControlUserControl = innerControl as System.Windows.Forms.UserControl;
            if (innerControlUserControl != null)
            {
                WindowsFormsHost host = new WindowsFormsHost();
                // The host takes the Windows Forms control's preferred size, because that control
                // has no WPF layout size of its own.
                host.Width = innerControlUserControl.PreferredSize.Width;
                host.Height = innerControlUserControl.PreferredSize.Height;
                host.Child = innerControlUserControl;
                _previewContentControl.Content = host;

                // For a preferred size of 320 by 240 and a 24 pixel header row, the popup becomes
                // 322 by 266.
                Width = innerControlUserControl.PreferredSize.Width + 2; //add the width of the 1 pixel borders
                Height = innerControlUserControl.PreferredSize.Height + _headerRow.Height.Value + 2; //add the height of the header and 1 pixel borders
            }
            else
            {
                var innerControlUserControl2 = innerControl as System.Windows.Controls.UserControl;
                if (innerControlUserControl2 != null)
                {
                    _previewContentControl.Content = innerControlUserControl2;
                    // A WPF control without an explicit size reports NaN, so 300 by 200 is used
                    // before the borders and header are added.
                    Width = (double.IsNaN(innerControlUserControl2.Width) ? 300d : innerControlUserControl2.Width) + 2; //add the width of the 1 pixel borders
                    Height = (double.IsNaN(innerControlUserControl2.Height) ? 200d : innerControlUserControl2.Height) + _headerRow.Height.Value + 2; //add the height of the header and 1 pixel borders
                }
            }
        }

        #endregion
        #region IMarkerPreviewWindow Members

        public void Close()
        {
            IsOpen = false;
        }

        #endregion
        #region Public Properties

        [NotNull]
        public IEmbeddedWindowManager EmbeddedWindowManager { get; }

        #endregion
        #region Public Methods

        public void Show(Point centerLocation)
        {
           
            // A zero-size rectangle at the point makes center placement put the middle of the
            // popup on that point.
            Placement = PlacementMode.Center;
            PlacementRectangle = new Rect(centerLocation.X, centerLocation.Y, 0, 0);
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            IsOpen = true;
           
        }

        #endregion
        #region Private Methods

       
        private void _closeRectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Reveals the close image once the pointer enters the popup; nothing in this class hides
        /// it again.
        /// </summary>
        private void Popup_MouseEnter(object sender, MouseEventArgs e)
        {
            _closeImage.Visibility = Visibility.Visible;
        }

        #endregion
    }
}
