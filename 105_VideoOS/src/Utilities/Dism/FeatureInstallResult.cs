namespace VideoOS.Utilities.Dism
{
    /// <summary>
    /// Provides information about the result of a feature installation.
    /// </summary>
    public class FeatureInstallResult
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FeatureInstallResult(InstallStatus status, string failedFeature, string errorMessage)
        {
            // EnsureFeaturesAreInstalled also sets FeatureName for NeedsReboot and
            // InstallationFailure, and leaves it null on success.
            Status = status;
            FeatureName = failedFeature;
            // This is null except for installation failures, where it holds the DismException
            // message or the unexpected-state text.
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// The result of the installation.
        /// </summary>
        public InstallStatus Status { get; private set; }

        /// <summary>
        /// The name of the feature that could not be installed.
        /// </summary>
        /// <remarks>Only specified when Status = InstallStatus.FeatureNotAvailable.</remarks>
        public string FeatureName { get; private set; }

        /// <summary>
        /// Contains the error message from the DismException thrown by DISM.
        /// </summary>
        /// <remarks>Only specified when Status = InstallStatus.InstallationFailure.</remarks>
        public string ErrorMessage { get; private set; }
    }

}
