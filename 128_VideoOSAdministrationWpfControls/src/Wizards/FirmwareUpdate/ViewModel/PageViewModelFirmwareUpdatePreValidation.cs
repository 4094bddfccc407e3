/*
 * A wizard page that is never displayed: entering it runs the firmware pre-checks against the
 * shared wizard data and then cancels the navigation. A failed check surfaces as a
 * PreValidationFirmwareException that carries an error code. All checks run under the shared data
 * lock.
 */
using System;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{
    /// <summary>
    /// Wizard page which cancels the navigation if pre validation fails
    /// </summary>
    public sealed class PageViewModelFirmwareUpdatePreValidation : WizardPageBaseViewModel
    {
        private readonly WizardFirmwareUpdateData _data;

        internal PageViewModelFirmwareUpdatePreValidation(WizardFirmwareUpdateData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            _data = data;
        }

        protected internal override void NavigatingTo(WizardNavigatingArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            base.NavigatingTo(args);

            ThrowIfPreValidationFails();
            // Reached only when every check passes; the page is cancelled rather than shown.
            args.CancelNavigation = true;
        }

        private void ThrowIfPreValidationFails()
        {
            lock (_data.SynchronizationObject)
            {
                // A Guid.Empty recorder means no recorder was preselected, so this check and the
                // last one are skipped.
                if (_data.Handler.PreselectedRecorder != Guid.Empty && !_data.Handler.CheckPreselectedRecorderAvailable())
                {
                    throw new PreValidationFirmwareException(PreValidationFirmwareErrorCode.SourceRecordingServerNotFound);
                }

                // Selected hardware takes priority; the recorder's hardware is checked only when
                // nothing was selected. With neither hardware nor a recorder, nothing is thrown.
                if (_data.SelectedHardware.Count > 0)
                {
                    if (!_data.Handler.CheckPreselectedHardwareAvailable())
                    {
                        throw new PreValidationFirmwareException(PreValidationFirmwareErrorCode.SelectedHardwareNotFound);
                    }
                }
                else if (_data.Handler.PreselectedRecorder != Guid.Empty
                         && !_data.Handler.CheckPreselectedRecorderHasHardware())
                {
                    throw new PreValidationFirmwareException(PreValidationFirmwareErrorCode.NoHardwareToUpdateFirmware);
                }
            }
        }
    }
}
