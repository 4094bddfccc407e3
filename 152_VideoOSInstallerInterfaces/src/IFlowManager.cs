namespace VideoOS.Installer.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// An interface that defines methods that can be used by an IWizardPage for interacting with the installation wizard flow.
    /// </summary>
    public interface IFlowManager
    {
        /// <summary>
        /// Go to the next page in the installation wizard.
        /// </summary>
        void Next();

        /// <summary>
        /// Go to the previous page in the installation wizard.
        /// </summary>
        void Back();

        /// <summary>
        /// Triggers an event.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        void TriggerEvent(string eventName);

        /// <summary>
        /// Triggers the event with parameters.
        /// </summary>
        /// <param name="flowEvent">The event to trigger.</param>
        /// <param name="parameters">The event parameters.</param>
        void TriggerEventWithParameters(string flowEvent, Dictionary<string, string> parameters);

        /// <summary>
        /// Gets or sets the page setup actions.
        /// </summary>
        Dictionary<string, IPageSetupActions> PageSetupActions { get; set; }
    }
}
