/*
 * Runs checks when the wizard enters its first page, all under the shared WizardData lock, and
 * reports a failure as a PreValidationException that carries an error code.
 */
using System;
using JetBrains.Annotations;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    public sealed class PageViewModelPreValidation : WizardPageBaseViewModel
    {
        private readonly WizardData m_data;

        internal PageViewModelPreValidation([NotNull] WizardData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            m_data = data;
        }

        protected internal override void NavigatingTo([NotNull] WizardNavigatingArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            base.NavigatingTo(args);
            ThrowIfPrevalidationFails();
            // Reached only if no check threw. Navigation into this page is then cancelled through
            // args.
            args.CancelNavigation = true;
        }

        private void ThrowIfPrevalidationFails()
        {
            lock (m_data.SynchronizationObject)
            {
                // The first failing check throws. A preselected recorder must pass
                // CheckPreselectedRecorderAvailable. A non-empty selection must pass
                // CheckPreselectedHardwareAvailable. With nothing selected, a preselected recorder
                // must have hardware. With no recorder preselected and nothing selected, every
                // check passes.
                if ((m_data.Handler.PreselectedRecorder != Guid.Empty) && (!m_data.Handler.CheckPreselectedRecorderAvailable()))
                {
                    throw new PreValidationException(PreValidationErrorCode.SourceRecordingServerNotFound);
                }
                if (m_data.SelectedHardware.Count > 0)
                {
                    if (!m_data.Handler.CheckPreselectedHardwareAvailable())
                    {
                        throw new PreValidationException(PreValidationErrorCode.SelectedHardwareNotFound);
                    }
                }
                else if ((m_data.Handler.PreselectedRecorder != Guid.Empty) && (!m_data.Handler.CheckPreselectedRecorderHasHardware()))
                {
                    throw new PreValidationException(PreValidationErrorCode.NoHardwareToChangePassword);
                }
            }
        }
    }
}
