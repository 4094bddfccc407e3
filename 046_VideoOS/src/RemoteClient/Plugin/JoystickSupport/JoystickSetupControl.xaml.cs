/*
 * Code-behind for the joystick setup view: it registers the control with the application's theme
 * controller, loads the XAML, and once Initialize is called binds a JoystickSetupViewModel as its
 * DataContext.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.JoystickSupport
{
    /// <summary>
    /// Interaction logic for JoystickSetupControl.xaml
    /// </summary>
    public partial class JoystickSetupControl : UserControl
    {
        internal JoystickSetupViewModel ViewModel { get; private set; }

        public JoystickSetupControl()
        {
            Application.Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the user can toggle the Absolute checkbox, because ViewModel stays null
        /// until here and the handler below dereferences it.
        /// </summary>
        internal void Initialize(JoystickManager joystickManager, Configuration.Configuration joystickConfiguration)
        {
            ViewModel = new JoystickSetupViewModel(joystickManager, joystickConfiguration);
            DataContext = ViewModel;
        }

        private void AbsoluteCheckBox_Changed(object sender, RoutedEventArgs e)
        {
            // Toggling Absolute decides whether an axis counts toward the dead-zone sliders, so
            // their enabled state and values are re-read.
            ViewModel.UpdateSliders();
        }
    }
}
