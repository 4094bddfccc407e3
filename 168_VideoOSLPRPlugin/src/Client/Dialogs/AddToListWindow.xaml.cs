/*
 * Dialog that lets the user add a given license plate to a list. The plate and the server
 * communication object go to an AddToListViewModel that serves as the data context. The window
 * also sets its prompt text and attaches itself to the host application's window.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.Dialogs.ViewModels;
using VideoOS.Platform;
using Application = System.Windows.Application;

namespace VideoOS.LPR.Plugin.Client.Dialogs
{
    /// <summary>
    /// Add the plate to a list Window.
    /// </summary>
    public partial class AddToListWindow : Window
    {
        /// <summary>
        /// Add the plate to a list Window.
        /// </summary>
        /// <param name="plate"> license plate number</param>
        /// <param name="serverCommunication">server communication object</param>
        public AddToListWindow(string plate, ServerCommunication serverCommunication)
        {
            // The DataContext is set before InitializeComponent, so the XAML bindings find the
            // view model when they are created.
            DataContext = new AddToListViewModel(plate, serverCommunication, Dispatcher);

            ClientControl.Instance.RegisterUIControlForAutoTheming(this);

            InitializeComponent();

            AddTextBlock.Text = string.Format(CultureInfo.InvariantCulture,ClientStrings.AddToListDialogText, plate);

            // When there is no WPF main window, the first open Windows Forms form becomes the
            // owner, attached through its handle with WindowInteropHelper.
            if (Application.Current.MainWindow != null)
            {
                Owner = Application.Current.MainWindow;
            }
            else
            {
                var ownerForm = System.Windows.Forms.Application.OpenForms[0];

                if (ownerForm != null)
                {
                    WindowInteropHelper owner = new WindowInteropHelper(this);
                    owner.Owner = ownerForm.Handle;
                }

            }
        }

        /// <summary>
        /// Tells the view model that the dialog has closed, so it can release what it holds.
        /// </summary>
        private void AddToListWindow_OnClosed(object sender, EventArgs e)
        {
            ((AddToListViewModel)DataContext).Close();
        }   
    }
}
