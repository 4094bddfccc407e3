/*
 * One member for each screen of the installer UI, such as welcome, license, installation and
 * error.
 */
namespace Calbevia.Patch.Bootstrapper.NET8.ViewModels;

public enum ViewTypes
{
    AnalyzingView,
    MainView,
    WelcomeView,
    LicenseTermsAndConditionsView,
    CloseRunningApplicationsView,
    InstallationView,
    ErrorView,
    LoadingView,
    FinalView,
    UserAccountView
}
