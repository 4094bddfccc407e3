/*
 * Wizard page that acts as a gate. On navigation it runs the handler's availability checks in a
 * fixed order and throws PreValidationExceptionException with a specific code at the first check
 * that fails. If every check passes, it sets CancelNavigation.
 */
using System;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
    public sealed class PageViewModelPreValidation : WizardPageBaseViewModel
    {
        private readonly WizardData m_data;

        internal PageViewModelPreValidation(WizardData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            m_data = data;
        }

        protected internal override void NavigatingTo(WizardNavigatingArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            base.NavigatingTo(args);

            ThrowIfPrevalidationFails();

            // Reached only when every check passed; a failed check leaves through the exception
            // instead.
            args.CancelNavigation = true;
        }

        private void ThrowIfPrevalidationFails()
        {
            lock (m_data.SynchronizationObject)
            {
                if (!m_data.Handler.CheckPreselectedRecorderAvailable())
                {
                    throw new PreValidationExceptionException(PreValidationErrorCode.SourceRecordingServerNotFound);
                }

                // When hardware is already selected, that hardware must still exist. When none is
                // selected, the source recorder must have some hardware to move. In both cases the
                // source recorder check runs first and the destination check runs last.
                if (m_data.SelectedHardware.Count > 0)
                {
                    if (!m_data.Handler.CheckPreselectedHardwareAvailable())
                    {
                        throw new PreValidationExceptionException(PreValidationErrorCode.SelectedHardwareNotFound);
                    }
                }
                else if (!m_data.Handler.CheckPreselectedRecorderHasHardware())
                {
                    throw new PreValidationExceptionException(PreValidationErrorCode.NoHardwareToMove);
                }

                if (!m_data.Handler.CheckDestinationRecordersAvailable())
                {
                    throw new PreValidationExceptionException(PreValidationErrorCode.NoDestinationRecordingServer);
                }
            }
        }
    }
}
