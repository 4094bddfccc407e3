/*
 * Modal WPF window offering to open the change-password address, hosted from Windows Forms. The
 * static ShowDialog validates its arguments, builds the window on the element host's dispatcher
 * with the form as owner, and blocks until the window closes. Continue hands the address to the
 * URI handler's ForceLaunch before closing, while Cancel only closes. Nothing is returned, so
 * callers can't tell which button was used.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.Administration.WpfControls.Login
{
    public partial class DialogResetPassword : Window
    {
        private IUriHandler _uriHandler;
        private Uri _changePasswordUri;
        public DialogResetPassword(IUriHandler uriHandler, Uri changePasswordUri)
        {
            // Continue needs both values, so nulls are rejected here rather than when the button
            // is pressed.
            _uriHandler = uriHandler ?? throw new ArgumentNullException(nameof(uriHandler));
            _changePasswordUri = changePasswordUri ?? throw new ArgumentNullException(nameof(changePasswordUri));
            ContinueCommand = new DelegateCommand(o => Continue());
            CancelCommand = new DelegateCommand(o => Cancel());

            ApplicationIcon = BitmapConverter.ExtractFrameFromIcon(OemResources.Instance.Manager.ApplicationIcon, 16);
            
            var color = OemResources.Instance.Manager.PrimaryColor;
            // Color.FromRgb makes an opaque brush from the OEM colour's red, green and blue.
            PrimaryColorBrush = new SolidColorBrush(Color.FromRgb(color.R, color.G, color.B));

            InitializeComponent();

            DataContext = this;
        }
        
        public ICommand ContinueCommand { get; set; }

        public ICommand CancelCommand { get; set; }
        
        public ImageSource ApplicationIcon { get; set; }

        public Brush PrimaryColorBrush { get; set; }

        public static void ShowDialog(System.Windows.Forms.Form owner, System.Windows.Forms.Integration.ElementHost elementHost, IUriHandler uriHandler, Uri changePasswordUri)
        {
            if (owner == null)
            {
                throw new ArgumentNullException(nameof(owner));
            }

            if (elementHost == null)
            {
                throw new ArgumentNullException(nameof(elementHost));
            }

            // Checked on the calling thread before anything is handed to the dispatcher.
            if (uriHandler == null)
            {
                throw new ArgumentNullException(nameof(uriHandler));
            }

            if (changePasswordUri == null)
            {
                throw new ArgumentNullException(nameof(changePasswordUri));
            }

            // Invoke runs the lambda on the WPF thread and returns only after the modal dialog
            // closes.
            elementHost.Child.Dispatcher.Invoke(
                new Action(() =>
                {
                    // Configure the dialog box
                    var dlg = new DialogResetPassword(uriHandler, changePasswordUri);

                    // Assign parent window to get proper positioning behavior.
                    var helper = new System.Windows.Interop.WindowInteropHelper(dlg);
                    helper.Owner = owner.Handle;

                    // Show as modal dialog.
                    dlg.ShowDialog();
                }));
        }

        private void Continue()
        {
            // Launches before closing, so an exception from ForceLaunch leaves the window open.
            _uriHandler.ForceLaunch(_changePasswordUri);

            Close();
        }

        private void Cancel()
        {
            Close();
        }
    }
}
