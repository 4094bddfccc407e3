using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    /// <summary>
    /// A page of the password wizard that cannot load, with the page and the wizard's data (as
    /// the firmware wizard's page load exception). Page and data are not serialized.
    /// </summary>
    [Serializable]
    internal class ChangeHardwarePasswordPageLoadException : WizardPageLoadException
    {
        [NonSerialized]
        private readonly ChangeHardwarePasswordWizardPage _page;
        [NonSerialized]
        private readonly WizardData _wizardData;

        internal ChangeHardwarePasswordPageLoadException(ChangeHardwarePasswordWizardPage page, WizardData data, string message, Exception innerException = null)
            : base(message, innerException)
        {
            _page = page;
            _wizardData = data;
        }

        protected ChangeHardwarePasswordPageLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ChangeHardwarePasswordWizardPage Page => _page;

        internal WizardData WizardData => _wizardData;

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "Change Hardware Password Page Load Failed : {0}. {1}", _page, Message);
    }
}
