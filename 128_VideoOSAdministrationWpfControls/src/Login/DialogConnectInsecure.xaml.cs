/*
 * Modal WPF window asking whether to connect insecurely, hosted inside a Windows Forms
 * application. The static ShowDialog runs the window on the element host's dispatcher with the
 * form as owner. It hands back the answer and the state of the remember-choice checkbox. Continue
 * and Cancel both close the window, but only Continue marks it as not cancelled.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Common.Integration;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.Administration.WpfControls.Login
{
    public partial class DialogConnectInsecure : Window
    {
        public DialogConnectInsecure()
        {
            // Starts out cancelled, so closing by any route other than Continue, such as the title
            // bar, counts as a refusal.
            IsCancelled = true;
            AllowCommand = new DelegateCommand(o => Continue());
            CancelCommand = new DelegateCommand(o => Cancel());
            
            ApplicationIcon = BitmapConverter.ExtractFrameFromIcon(OemResources.Instance.Manager.ApplicationIcon, 16);

            var color = OemResources.Instance.Manager.PrimaryColor;
            // Color.FromRgb makes an opaque colour from the OEM colour's red, green and blue.
            PrimaryColorBrush = new SolidColorBrush(Color.FromRgb(color.R, color.G, color.B));

            // Commands and images are set before InitializeComponent and DataContext is set after
            // it, so the bindings see properties that are already filled.
            InitializeComponent();

            DataContext = this;
        }
        
        public ICommand AllowCommand { get; set; }

        public ICommand CancelCommand { get; set; }
        
        public ImageSource ApplicationIcon { get; set; }

        public Brush PrimaryColorBrush { get; set; }
        
        private bool IsCancelled { get; set; }

        public static bool ShowDialog(System.Windows.Forms.Form owner, System.Windows.Forms.Integration.ElementHost elementHost, out bool rememberSettings)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (elementHost == null)
            {
                throw new ArgumentNullException("elementHost");
            }

            var allowInsecure = false;
            var shouldRememberSettings = false;
            // Dispatcher.Invoke is synchronous, so the two locals hold the dialog's answers by the
            // time it returns.
            elementHost.Child.Dispatcher.Invoke(
                new Action(() =>
                {
                    // Configure the dialog box
                    var dlg = new DialogConnectInsecure();

                    // Assign parent window to get proper positioning behavior.
                    var helper = new System.Windows.Interop.WindowInteropHelper(dlg);
                    helper.Owner = owner.Handle;

                    // Show as modal dialog.
                    allowInsecure = dlg.ShowDialog(out shouldRememberSettings);
                }));

            rememberSettings = shouldRememberSettings;
            return allowInsecure;
        }

        public bool ShowDialog(out bool rememberSettings)
        {
            ShowDialog();

            // An indeterminate (null) checkbox counts as not remembering the choice.
            rememberSettings = cbRememberChoice.IsChecked ?? false;
            return !IsCancelled;
        }

        private void Continue()
        {
            IsCancelled = false;

            Close();
        }

        private void Cancel()
        {
            Close();
        }
    }
}
