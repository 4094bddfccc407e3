using System.Collections.Generic;
using VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    using System.Windows;
    using VideoOS.Common.Controls;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Configuration;

    /// <summary>
    /// Public wizard window definition.
    /// </summary>
    /// <remarks>
    /// The wizard window serves as a single entry point for the window that is used from the console.
    /// The constructor restrict the possible parameters that have to be always provided from console panel.
    /// </remarks>
    public partial class WizardWindow : Window
    {
        /// <summary>
        /// Constructor, initializes the view model with data.
        /// </summary>
        /// <param name="helpProvider">
        /// Help provider. If it is null, the help button will not be visible on the button of the window.
        /// </param>
        /// <param name="changeHardwarePasswordHandler">
        /// Handler that will process change password on hardware.
        /// </param>
        /// <param name="changeHardwarePasswordGenerator">
        /// Default generator of the passwords.
        /// </param>
        /// <param name="fixedHardwareSelection">
        /// Hardware selection that is passed to the wizard view model.
        /// </param>
        public WizardWindow(
            IChangeHardwarePasswordHandler changeHardwarePasswordHandler,
            IPasswordGenerator changeHardwarePasswordGenerator,
            IEnumerable<IPHardware> fixedHardwareSelection,
            ICorporateHelp helpProvider)
        {
            // The DataContext is set before InitializeComponent, so bindings declared in XAML find
            // the view model as soon as they load. The window's Dispatcher is passed in so the
            // view model can marshal updates back to the UI thread.
            this.DataContext = new WizardViewModel(
                changeHardwarePasswordHandler,
                changeHardwarePasswordGenerator,
                fixedHardwareSelection,
                helpProvider,
                this.Dispatcher);
            this.InitializeComponent();
        }

        /// <summary>
        /// Called from WPF framework. Overriden to initialize the view model.
        /// </summary>
        /// <param name="e">
        /// Event arguments for event handling.
        /// </param>
        protected override void OnSourceInitialized(System.EventArgs e)
        {
            // The view model is only initialized once the native window exists, not in the
            // constructor. The type check skips initialization if the DataContext has been
            // replaced with another type.
            var wizardViewModel = this.DataContext as WizardViewModel;

            if (wizardViewModel != null)
            {
                wizardViewModel.Initialize();
            }

            base.OnSourceInitialized(e);
        }
    }
}
