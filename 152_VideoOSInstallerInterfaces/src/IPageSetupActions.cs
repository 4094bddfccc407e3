namespace VideoOS.Installer.Interfaces
{
    using System.Collections.Generic;

    /// <summary>
    /// An interface defining the workflow for setup actions in a given wizard page.
    /// </summary>
    public interface IPageSetupActions
    {
        /// <summary>
        /// The name of the .setup xml.
        /// </summary>
        string PageName { get; }

        /// <summary>
        /// Called before a page is activated.
        /// </summary>
        /// <param name="parameters">The event parameters.</param>
        /// <returns>True when everything is ok, otherwise false.</returns>
        bool BeforeActivatePage(Dictionary<string, string> parameters);

        /// <summary>
        /// Called before a page is left.
        /// </summary>
        /// <param name="parameters">The event parameters.</param>
        /// <returns>True when everything is ok, otherwise false.</returns>
        bool BeforeLeavePage(Dictionary<string, string> parameters);

        /// <summary>
        /// Collect any data from the page that should be stored
        /// in the installation parameters and available for the
        /// installation adapter when the step should be executed.
        /// </summary>
        /// <returns>The page result.</returns>
        Dictionary<string, string> CollectParameters();
    }
}
