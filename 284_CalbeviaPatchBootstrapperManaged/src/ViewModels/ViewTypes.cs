namespace Calbevia.Patch.Bootstrapper.ManagedApplication.ViewModels
{
    /// <summary>
    /// One value per page of the patch window.
    /// </summary>
    public enum ViewTypes
    {
        AnalyzingView,
        WelcomeView,
        CloseRunningApplicationsView,
        InstallationView,
        ErrorView,
        FinalView
    }

    /// <summary>
    /// Install applies the patch; Uninstall removes it and brings the product back to its release.
    /// </summary>
    public enum SetupMode
    {
        None,
        Install,
        Uninstall
    }
}
