/*
 * Shows the progress of one evidence lock create, update or delete, bound to its
 * EvidenceLockProgressViewModel. Loading the window calls the model's OnLoaded. The details button
 * toggles the model's ShowTable and then sets the copy button, the arrow icon and the label
 * according to the table's visibility. Close and copy are forwarded to the window and the model.
 */
using System;
using System.Windows;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    public partial class EvidenceLockProgressDialog : VideoOSDialog
    {
        public EvidenceLockProgressViewModel _model { get; }

        public EvidenceLockProgressDialog(EvidenceLockProgressViewModel model)
        {
            _model = model ?? throw new ArgumentNullException(nameof(model));
            InitializeComponent();
            DataContext = _model;
        }

        private void Button_Close(object sender, EventArgs e)
        {
            Close();
        }

        private void Button_Details(object sender, EventArgs e)
        {
            if (_model != null)
            {
                // Flips the model's ShowTable flag.
                _model.ShowTable = !_model.ShowTable;
                _model.Vis = _model.Vis;
            }

            // This branches on the table's actual Visibility rather than on ShowTable. When the
            // table is visible, copying to the clipboard is offered and the button reads as hide
            // with an up arrow. Otherwise the copy button is collapsed and disabled.
            if (EvidenceLockProgressTable.Visibility == Visibility.Visible)
            {
                EvidenceLockButtonCopyToClipBoard.Visibility = Visibility.Visible;
                EvidenceLockButtonCopyToClipBoard.IsEnabled = true;
                ProgressActionDetailsButton.IconSource = new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.ArrowUp };
                ProgressActionDetailsButton.Text = Strings.EvidenceLockDetailsExpanderHideText;
            }
            else
            {
                EvidenceLockButtonCopyToClipBoard.Visibility = Visibility.Collapsed;
                EvidenceLockButtonCopyToClipBoard.IsEnabled = false;
                ProgressActionDetailsButton.IconSource = new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.ArrowDown };
                ProgressActionDetailsButton.Text = Strings.EvidenceLockDetailsExpanderText;
            }
        }

        private void EvidenceLockProgressDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The model's OnLoaded runs only once the window has loaded.
            _model.OnLoaded();
        }

        private void Button_CopyToClipboard(object sender, RoutedEventArgs e)
        {
            _model.CopyToClipboard();
        }
    }
}
