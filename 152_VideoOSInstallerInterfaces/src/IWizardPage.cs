namespace VideoOS.Installer.Interfaces
{
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// An interface defining the methods and properties needed to create a page for the installation wizard.
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IWizardPage
    {
        /// <summary>
        /// Gets or sets the flow manager.
        /// </summary>
        /// <value>The flow manager.</value>
        IFlowManager FlowManager { get; set; }

        /// <summary>
        /// Gets or sets the name of a page. This string should be unique
        /// per page. It must also match the name in the setup xml defining the workflow.
        /// </summary>
        /// <value>The name of the page.</value>
        string PageName { get; set; }

        /// <summary>
        /// Sets the event parameters. These can be used to build dynamic content into a page, based
        /// on the information from the previous page.
        /// </summary>
        /// <param name="parameters">The event parameters.</param>
        void SetParameters(Dictionary<string, string> parameters);

        /// <summary>
        /// Gets the parameters that can be set by the next pages.
        /// </summary>
        /// <returns>A list of the parameters.</returns>
        List<string> GetEventParameter();

        /// <summary>
        /// Collect any data from the page that should be stored
        /// in the installation parameters and available for the
        /// installation adapter when the step should be executed.
        /// </summary>
        /// <returns>A list of installation parameters.</returns>
        Dictionary<string, string> CollectParameters();

        /// <summary>
        /// Reload the language resources using the culture from the wizard.
        /// This method allows a page to be displayed in the right language,
        /// according to the selections made in the optional language page.
        /// </summary>
        /// <param name="culture">The culture to use when selecting resources.</param>
        void ReloadResources(CultureInfo culture);

        /// <summary>
        /// Called before the wizard continues to the next page.
        /// </summary>
        /// <returns>A value indicating whether the process should continue.</returns>
        bool OnBeforeContinue();

        /// <summary>
        /// Called before the installation wizard should continue to the next page.
        /// </summary>
        /// <returns>The event to trigger. The string must match the event name in the setup xml.</returns>
        string OnTriggerEvent();

        /// <summary>
        /// Called when the user clicks the cancel button.
        /// </summary>
        void OnBeforeCancel();

        /// <summary>
        /// Called before the page is to be activated.
        /// </summary>
        /// <param name="parameters">The event parameters.</param>
        /// <returns>Always true.</returns>
        bool OnBeforeActivate(Dictionary<string, string> parameters);

        /// <summary>
        /// Called before the page is to be activated, when
        /// visited via the back button.
        /// </summary>
        /// <returns>A value indicating whether the processing should continue.</returns>
        bool OnBeforeActivateOnPrevious();
    }
}
