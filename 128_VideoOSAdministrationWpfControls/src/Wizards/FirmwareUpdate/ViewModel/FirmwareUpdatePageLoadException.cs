/*
 * Reports that a firmware update wizard page failed to load, keeping the failing page, a copy of
 * the wizard data and a debug message, and ToString formats all three. The three internal
 * constructors chain into the first. Page, data and debug message are marked NonSerialized, so an
 * instance rebuilt by the serialization constructor has them unset.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.ViewModel
{

    [Serializable]
    internal class FirmwareUpdatePageLoadException : WizardPageLoadException
    {
        [NonSerialized]
        private readonly string _debugMessage;
        [NonSerialized]
        private readonly FirmwareUpdatedWizardPage _page;
        [NonSerialized]
        private readonly WizardFirmwareUpdateData _wizardData;

        internal FirmwareUpdatePageLoadException(FirmwareUpdatedWizardPage page, WizardFirmwareUpdateData data, string message, Exception innerException, string debugMessage)
            : base(message, innerException)
        {
            _page = page;
            // A null data argument leaves WizardData null instead of throwing; otherwise a new
            // WizardFirmwareUpdateData is built from the argument.
            if (data != null)
                _wizardData = new WizardFirmwareUpdateData(data);
            _debugMessage = debugMessage;
        }

        /// <summary>
        /// Passes an empty user message and no inner exception.
        /// </summary>
        internal FirmwareUpdatePageLoadException(FirmwareUpdatedWizardPage page, WizardFirmwareUpdateData data, string debugMessage)
            : this(page, data, string.Empty, null, debugMessage)
        {
        }
        internal FirmwareUpdatePageLoadException(FirmwareUpdatedWizardPage page, WizardFirmwareUpdateData data, string message, Exception innerException)
            : this(page, data, message, innerException, string.Empty)
        {
        }

        /// <summary>
        /// This restores only the base exception state; page, wizard data and debug message stay
        /// null.
        /// </summary>
        protected FirmwareUpdatePageLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public FirmwareUpdatedWizardPage Page => _page;

        internal WizardFirmwareUpdateData WizardData => _wizardData;

        /// <inheritdoc />
        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "Firmware Update Page Load Failed : {0}. {1} ({2})",
                _page, Message, _debugMessage);
    }
}
