using VideoOS.IM.Common.GlobalDefinitions.UserAccessManagement;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient
{
    /// <summary>
    /// Interaction logic for ButtonsIncidentActivity2_WPFControl.xaml
    /// </summary>
    public partial class ButtonsIncidentActivity2_WPFControl : UserControl
    {
        /// <summary>
        /// Unlike the add-camera control, this code never hides a button, so a user without draft
        /// read access still sees the view-draft button.
        /// </summary>
        public ButtonsIncidentActivity2_WPFControl()
        {
            InitializeComponent();

            // Currently, there are no conditional checks needed for ButtonsIncidentActivity2_WPFControl's default access rights
        }

        #region Custom events
        //////////////////////////////////////////////////////////////////////////////////////
        /* This code creates a public event of the type MyFormActions called MyActionChosen. So when the user selects an action on this user control, 
        * the calling code is notified (=it raises the event). The calling code uses this to determine the appropriate action to take after the user has finished using this user control.
        */
        public enum MyFormActions
        {
            /// <summary>
            /// These share names with the add-camera control's actions but form a separate type.
            /// Values cannot be passed from one enum to the other.
            /// </summary>
            Close,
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
            // With no subscribers the click is ignored.
            MyActionChosen?.Invoke(inMyFormAction);
        }
        #endregion

        //////////////////////////////////////////////////////////////  Code Behind Events

        private void Button_exit_Click(object sender, RoutedEventArgs e)
        {
            // The exit button reports Close; there is no separate exit action.
            NotifyMyActionChosen(MyFormActions.Close);
        }

        private void Button_viewDraftSequence_Click(object sender, RoutedEventArgs e)
        {
            NotifyMyActionChosen(MyFormActions.ViewDraftSequence);
        }
    }
}
