/*
 * Outcome of EnsureFeaturesAreInstalled: a status, the feature responsible when one is known, and
 * an error message for installation failures; the other two fields are null otherwise, e.g. for
 * Installed.
 */
namespace VideoOS.Installer.Common.Dism
{
    public class FeatureInstallResult
    {
        public FeatureInstallResult(InstallStatus status, string failedFeature, string errorMessage)
        {
            Status = status;
            FeatureName = failedFeature;
            ErrorMessage = errorMessage;
        }

        public InstallStatus Status { get; private set; }
        public string FeatureName { get; private set; }
        public string ErrorMessage { get; private set; }
    }
}
