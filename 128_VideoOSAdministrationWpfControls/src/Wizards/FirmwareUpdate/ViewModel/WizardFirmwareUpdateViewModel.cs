/*
 * Drives the firmware update wizard. It copies the preselected hardware into one wizard data
 * object that every page view model shares, lists the steps in order and maps each step's metadata
 * back to its view model. When the wizard closes on the update page, the dialog result comes from
 * reading, under the data's lock, whether any firmware was updated. Help is offered only when a
 * help provider was supplied.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    /// <summary>
    /// Builds the firmware wizard's page sequence (pre-validation, hardware selection when nothing
    /// was preselected, firmware file, confirmation, the update) and maps each page's metadata to
    /// its view model, as the password wizard does.
    /// </summary>
    internal sealed class WizardFirmwareUpdateViewModel : WizardBaseViewModel
    {
        /// <summary>
        /// These single instances are the keys that FindPageViewModel compares by reference. The
        /// pages yielded by InitializePages must therefore be exactly these objects, not new
        /// metadata with the same page number.
        /// </summary>
        private static readonly WizardPageMetadata PagePreValidation = new WizardPageMetadata((int)FirmwareUpdatedWizardPage.PreValidate);
        private static readonly WizardPageMetadata PageSelectHardware = new WizardPageMetadata((int)FirmwareUpdatedWizardPage.SelectHardware, PageSpecialFunctions.NoReturnPoint);
        private static readonly WizardPageMetadata PageSelectFirmwareFile = new WizardPageMetadata((int)FirmwareUpdatedWizardPage.SelectFirmwareFile);
        private static readonly WizardPageMetadata PageConfirm = new WizardPageMetadata((int)FirmwareUpdatedWizardPage.ConfirmFirmwareUpdate);
        private static readonly WizardPageMetadata PageExecute = new WizardPageMetadata((int)FirmwareUpdatedWizardPage.FirmwareUpdateExecute,
            PageSpecialFunctions.NoReturnPoint | PageSpecialFunctions.NoCloseWhenBusy);

        private readonly WizardFirmwareUpdateData m_data;
        private readonly PageViewModelFirmwareUpdatePreValidation m_viewModelPreValidation;
        private readonly PageViewModelFirmwareHardwareSelection m_viewModelHardwareSelection;
        private readonly PageViewModelFirmwareUpdate m_viewModelFirmwareUpdate;
        private readonly PageFirmwareUpdateConfirmViewModel m_viewModelConfirm;
        private readonly PageViewModelFirmwareUpdateProgress m_viewModelProgress;
        private readonly ICorporateHelp m_helpProvider;

        public WizardFirmwareUpdateViewModel(IFirmwareUpdateHandler handler, IEnumerable<IPHardware> hardwareSelection, ICorporateHelp helpProvider, Dispatcher dispatcher)
        {
            if (handler == null)
            {
                throw new ArgumentNullException("handler");
            }
            // Every page view model is built over this one data object. The wizard always requests
            // only the firmware upgrade operation.
            m_data = new WizardFirmwareUpdateData(handler, dispatcher)
            {
                RequestedOperations = FirmwareUpdateOperations.FirmwareUpgrade
            };
            // A null selection is treated like an empty one, which brings in the hardware
            // selection page.
            if (hardwareSelection != null)
            {
                foreach (var hardware in hardwareSelection)
                {
                    // The handler converts each hardware in the given order; duplicates are kept.
                    m_data.SelectedHardware.Add(handler.HardwareToHardwareDetails(hardware));
                }
            }

            // The hardware selection page exists only when nothing was preselected; the file page
            // then updates the several devices chosen there.
            if (m_data.SelectedHardware.Count == 0)
            {
                m_viewModelHardwareSelection = new PageViewModelFirmwareHardwareSelection(m_data);
            }
            m_viewModelPreValidation = new PageViewModelFirmwareUpdatePreValidation(m_data);
            m_viewModelFirmwareUpdate = new PageViewModelFirmwareUpdate(m_data, m_viewModelHardwareSelection != null);
            m_viewModelConfirm = new PageFirmwareUpdateConfirmViewModel(m_data);
            m_viewModelProgress = new PageViewModelFirmwareUpdateProgress(m_data);
            m_helpProvider = helpProvider;
        }

        protected override IEnumerable<WizardPageMetadata> InitializePages()
        {
            // Runs lazily as an iterator. With hardware preselected it yields four pages
            // (pre-validation, firmware file, confirm, update); with none preselected it yields
            // five.
            yield return PagePreValidation;
            if (m_viewModelHardwareSelection != null)
            {
                yield return PageSelectHardware;
            }
            yield return PageSelectFirmwareFile;
            yield return PageConfirm;
            yield return PageExecute;
        }

        protected override WizardPageBaseViewModel FindPageViewModel(WizardPageMetadata metadata)
        {
            if (ReferenceEquals(metadata, PagePreValidation))
            {
                return m_viewModelPreValidation;
            }
            if (ReferenceEquals(metadata, PageSelectHardware))
            {
                // This field is null when the hardware page was not created, but in that case
                // InitializePages never yields this metadata.
                return m_viewModelHardwareSelection;
            }
            if (ReferenceEquals(metadata, PageSelectFirmwareFile))
            {
                return m_viewModelFirmwareUpdate;
            }
            if (ReferenceEquals(metadata, PageConfirm))
            {
                return m_viewModelConfirm;
            }
            if (ReferenceEquals(metadata, PageExecute))
            {
                return m_viewModelProgress;
            }
            // Any metadata other than the five static instances is rejected.
            throw new ArgumentOutOfRangeException("metadata");
        }

        /// <summary>
        /// Success only when the wizard closes on the update page after a firmware was updated.
        /// </summary>
        public override bool? ComputeDialogResult()
        {
            // Only closing on the update page can give true; every other page, including the
            // confirm page, gives false. This override therefore never returns null.
            if (ReferenceEquals(CurrentPage, m_viewModelProgress))
            {
                // The flag is read under the data's synchronization object, so the read is
                // serialized with any other code that locks the same object.
                lock (m_data.SynchronizationObject)
                {
                    return m_data.HasAnyFirmwareBeenUpdated == true;
                }
            }
            return false;
        }

        protected override bool CanHelpExecute(WizardPageMetadata pageMetadata, string topicId)
        {
            return m_helpProvider != null;
        }

        protected override void ExecuteHelp(WizardPageMetadata pageMetadata, string topicId)
        {
            // m_helpProvider is checked for null only in CanHelpExecute, so this method relies on
            // being called only after that check returned true.
            m_helpProvider.ShowHelpTopic(topicId);
        }
    }
}
