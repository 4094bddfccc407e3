using System;
using System.Collections.Generic;
using System.Windows;
using VideoOS.Common.Controls;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    /// <summary>
    /// Interaction logic for WizardWindow.xaml
    /// </summary>
    public partial class WizardWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WizardWindow"/> class.
        /// </summary>
        /// <param name="moveHandler">The move hardware handler used by wizard.</param>
        /// <param name="fixedHardwareSelection">The initial selection of hardware, if fixed. The user will never be able to select
        /// or de-select items passed as initial selection.</param>
        /// <param name="helpProvider">The help provider implementation used by wizard.</param>
        public WizardWindow(IMoveHandler moveHandler, 
                            IEnumerable<ObjectDetails> fixedHardwareSelection,
                            ICorporateHelp helpProvider)
        {
            // The data context is set before InitializeComponent, so bindings created while the
            // XAML loads find the view model straight away.
            DataContext = new WizardViewModel(moveHandler, fixedHardwareSelection, helpProvider);
            InitializeComponent();
        }

        /// <summary>
        /// Invoked when the source of an event is initialized.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The type is checked because the data context could have been replaced after
            // construction. In that case, initialization is skipped.
            WizardViewModel dataContext = DataContext as WizardViewModel;
            if (dataContext != null)
            {
                // This runs once the window's native handle exists and before base raises
                // SourceInitialized, so the view model is ready before any handler of that event
                // runs.
                dataContext.Initialize();
            }
            base.OnSourceInitialized(e);
        }

    }
}
