using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    /// <summary>
    /// View model for the firmware update confirmation page.
    /// </summary>
    internal sealed class PageFirmwareUpdateConfirmViewModel : WizardPageBaseViewModel
    {
        private readonly WizardFirmwareUpdateData _data;
        
        /// <summary>
        /// Construct view model for the confirmation page.
        /// </summary>
        /// <param name="data"></param>
        internal PageFirmwareUpdateConfirmViewModel(WizardFirmwareUpdateData data)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            _data = data;
        }



        /// <summary>
        /// Collection of computed given hardware choice.
        /// </summary>
        public IEnumerable<HardwareObjectDetails> SelectedHardware => _data.SelectedHardware;

        /// <summary>
        /// The path is taken from the first selected device; it is null when nothing is selected.
        /// </summary>
        public string FirmwareFilePath =>
            _data.SelectedHardware.Select(x => x.FirmwareFilePath).FirstOrDefault();

        /// <summary>
        /// Validate this page
        /// </summary>
        /// <returns>false if validation failed</returns>
        protected internal override bool Validate()
        {
            // Validation passes only if the user answers Yes. No is the default button, so
            // pressing Enter does not take the devices offline. The format string receives the
            // company name as argument {0}.
            return MessageBox.Show(
                                string.Format(CultureInfo.CurrentCulture,
                                    Wizards.FirmwareUpdate.View.WizardFirmwareUpdateResource.Page_FirmwareConfirm_ProceedWarningText,
                                    VideoOS.Common.Integration.OemResources.Instance.App.CompanyName),
                                Wizards.FirmwareUpdate.View.WizardFirmwareUpdateResource.Page_FirmwareConfirm_WarningTitle,
                                MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) !=
                            MessageBoxResult.No;
        }
    }
}
