using System.Windows;
using System.Windows.Controls;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient
{
    /// <summary>
    /// Interaction logic for ButtonsAddCamera_WpfControl.xaml
    /// </summary>
    public partial class ButtonsAddCamera_WpfControl : UserControl
    {
        /// <summary>
        /// This control only reports which button was clicked through MyActionChosen, and the host
        /// decides what each action does.
        /// </summary>
        public ButtonsAddCamera_WpfControl()
        {
            InitializeComponent();
            // The check runs on every Loaded event, which WPF can raise more than once. Button
            // visibility is therefore recomputed each time the control re-enters the visual tree.
            this.Loaded += (sender, args) =>
            {
                CheckPermissions();
            };

        }

        #region Custom events
        //////////////////////////////////////////////////////////////////////////////////////
        /* This code creates a public event of the type MyFormActions called MyActionChosen. So when the user selects an action on this user control, 
        * the calling code is notified (=it raises the event). The calling code uses this to determine the appropriate action to take after the user has finished using this user control.
        */
        public enum MyFormActions
        {
            /// <summary>
            /// Subscribers receive exactly one of these values per click. Close is also sent for
            /// the close button, so the host must not treat it as an error.
            /// </summary>
            Close,
            AddCameraToDraftSequence,
            AddCameraToExistingIncident,
            StartNewIncident,
            ViewDraftSequence
        }

        /// <summary>
        /// Define the type of the event, so a class that needs to subscribe this this event knows how the method/delegate should look like
        /// </summary>
        /// <param name="inMyFormAction"></param>
        public delegate void MyActionChosenEventHandler(MyFormActions inMyFormAction);

        /// <summary>
        /// Define the event. Means: when this event is triggered, all subscribed methods will be executed
        /// </summary>
        public event MyActionChosenEventHandler MyActionChosen;

        /// <summary>
        /// Call this function to raise the event
        /// </summary>
        public void NotifyMyActionChosen(MyFormActions inMyFormAction)
        {
            // With no subscribers a click does nothing instead of throwing.
            if (MyActionChosen != null)
                MyActionChosen(inMyFormAction);
        }
        #endregion

        //////////////////////////////////////////////////////////////  Code Behind Events

        private void CheckPermissions()
        {
            // Show/hide buttons based on permissions
            if (CommonCode.GlobalFunctionsWPFControls.CheckPermission("76DE2B27-DE9C-4F46-865A-E7445D47E70E", "GENERIC_READ"))
                this.button_viewDraftSequence.Visibility = Visibility.Visible;
            else
                this.button_viewDraftSequence.Visibility = Visibility.Collapsed;

            // Both checks use the same security id. Read access shows the view-draft button and
            // write access shows the add-to-draft button. The existing-incident and new-incident
            // buttons are never hidden here.
            if(CommonCode.GlobalFunctionsWPFControls.CheckPermission("76DE2B27-DE9C-4F46-865A-E7445D47E70E", "GENERIC_WRITE"))
                this.button_addCameraToDraftSequence.Visibility = Visibility.Visible;
            else
                this.button_addCameraToDraftSequence.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// The click handlers only forward an action and change no state in this control.
        /// </summary>
        private void Button_addCameraToDraftSequence_Click(object sender, RoutedEventArgs e)
        {
            NotifyMyActionChosen(MyFormActions.AddCameraToDraftSequence);
        }

        private void Button_addCameraToExistingIncident_Click(object sender, RoutedEventArgs e)
        {
            NotifyMyActionChosen(MyFormActions.AddCameraToExistingIncident);
        }

        private void Button_startNewIncident_Click(object sender, RoutedEventArgs e)
        {
            NotifyMyActionChosen(MyFormActions.StartNewIncident);
        }

        private void Button_close_Click(object sender, RoutedEventArgs e)
        {
            NotifyMyActionChosen(MyFormActions.Close);
        }

        private void button_viewDraftSequence_Click(object sender, RoutedEventArgs e)
        {
            NotifyMyActionChosen(MyFormActions.ViewDraftSequence);
        }
    }
}
