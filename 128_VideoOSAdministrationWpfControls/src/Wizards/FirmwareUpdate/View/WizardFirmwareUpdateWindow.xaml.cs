/*
 * Hosts the firmware update wizard in a WPF window. The view model gets the window's Dispatcher,
 * and its Initialize call waits until the window's native source has been created.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.View
{
    /// <summary>
    /// Interaction logic for WizardFirmwareUpdateWindow
    /// </summary>
    public partial class WizardFirmwareUpdateWindow : Window
    {
        public WizardFirmwareUpdateWindow(IFirmwareUpdateHandler handler, IEnumerable<IPHardware> fixedHardwareSelection, ICorporateHelp helpProvider)
        {
            // The DataContext is set before InitializeComponent, so the XAML bindings find the
            // view model as soon as they are created.
            DataContext = new WizardFirmwareUpdateViewModel(handler, fixedHardwareSelection, helpProvider, Dispatcher);

            InitializeComponent();
        }

        /// <inheritdoc />
        protected override void OnSourceInitialized(EventArgs e)
        {
            // When Wizard Window is visible, initialize wizard viewmodel.
            (DataContext as WizardFirmwareUpdateViewModel)?.Initialize();
            
            base.OnSourceInitialized(e);
        }
    }
}
