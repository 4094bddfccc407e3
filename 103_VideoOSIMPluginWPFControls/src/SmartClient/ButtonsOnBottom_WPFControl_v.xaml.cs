using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient
{
    /// <summary>
    /// Interaction logic for ButtonsOnBottom_WPFControl_v.xaml
    /// </summary>
    public partial class ButtonsOnBottom_WPFControl_v : UserControl
    {
        /// <summary>
        /// Token returned by RegisterReceiver, kept only so that the same receiver can be removed
        /// on Unloaded.
        /// </summary>
        private readonly object _themeChangeHandler;
        /// <summary>
        /// False until SetStartIncidentButtonBackgroundColor is first called. Until then a theme
        /// change copies the no-clips button's background.
        /// </summary>
        private bool _isIncidentActive;

        public ButtonsOnBottom_WPFControl_v()
        {
            InitializeComponent();

            // Registration happens once per instance, here. After Unloaded the receiver is removed
            // and nothing in this control adds it back.
            _themeChangeHandler = EnvironmentManager.Instance.RegisterReceiver(ThemeChangeHandler, new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication));
            this.Unloaded += ButtonsOnBottom_WPFControl_v_Unloaded;
        }

        #region Custom events
        //////////////////////////////////////////////////////////////////////////////////////
        /* This code creates a public event of the type MyFormActions called MyActionChosen. So when the user selects an action on this user control, 
        * the calling code is notified (=it raises the event). The calling code uses this to determine the appropriate action to take after the user has finished using this user control.
        */
        public enum MyFormActions
        {
            Menus,
            StartIncident,
            StartIncidentNoClips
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
            if (MyActionChosen != null)
                MyActionChosen(inMyFormAction);
        }
        #endregion

        public void SetStartIncidentButtonTitle(string newTitle)
        {
            textBlock_startIncidentButton.Text = newTitle;
        }

        /// <summary>
        /// When true, the button is forced to dark green. When false, it takes the no-clips
        /// button's current background.
        /// </summary>
        public void SetStartIncidentButtonBackgroundColor(bool isIncidentActive)
        {
            _isIncidentActive = isIncidentActive;
            // The flag must be stored before the helper runs, because the helper reads it and
            // would otherwise keep the previous state.
            if (_isIncidentActive)
                button_startIncident.Background = Brushes.DarkGreen;
            else
                SetStartIncidentBackgroundFromCreateEmptyIncidentProjectBackground();
        }

        /// <summary>
        /// Runs on every theme change. While an incident is active, the green is left untouched.
        /// The return value is always null.
        /// </summary>
        private object ThemeChangeHandler(Message message, FQID destination, FQID sender)
        {
            SetStartIncidentBackgroundFromCreateEmptyIncidentProjectBackground();
            return null;
        }

        /// <summary>
        /// While no incident is active, the start incident button follows the background of the button that starts an incident without clips
        /// </summary>
        private void SetStartIncidentBackgroundFromCreateEmptyIncidentProjectBackground()
        {
            // Only the brush reference is copied, so the button takes what the no-clips button has
            // now. A later change to that button is picked up only on the next call.
            if (!_isIncidentActive)
                button_startIncident.Background = button_startIncidentNoClips.Background;
        }

        //////////////////////////////////////////////////////////////  Code Behind Events

        private void Button_menus_Click(object sender, RoutedEventArgs e)
        {
            NotifyMyActionChosen(MyFormActions.Menus);
        }

        private void Button_startIncident_Click(object sender, RoutedEventArgs e)
        {
            NotifyMyActionChosen(MyFormActions.StartIncident);
        }

        private void Button_startIncidentNoClips_Click(object sender, RoutedEventArgs e)
        {
            NotifyMyActionChosen(MyFormActions.StartIncidentNoClips);
        }

        private void ButtonsOnBottom_WPFControl_v_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removes the receiver registered in the constructor, using the saved token.
            EnvironmentManager.Instance.UnRegisterReceiver(_themeChangeHandler);
        }
    }
}
