namespace VideoOS.Utilities.Dism
{
    /// <summary>
    /// Represents information about a Windows feature.
    /// </summary>
    public class FeatureInfo
    {
        /// <summary>
        /// Every property has a private setter, so an instance is fixed once the public constructor
        /// has run.
        /// </summary>
        private FeatureInfo() { }

        /// <summary>
        /// Creates a new instance of the <see cref="FeatureInfo"/> class.
        /// </summary>
        public FeatureInfo(string featureName, PackageFeatureState featureState, string displayName,
                           string description, RestartType restartRequired)
        {
            // These values are copied from the native structure before its buffer is freed, so an
            // instance holds no native memory.
            FeatureName = featureName;
            FeatureState = featureState;
            DisplayName = displayName;
            Description = description;
            // This reports DISM's restart classification for the feature, not whether a restart is
            // pending on the machine.
            RestartRequired = restartRequired;
        }

        /// <summary>
        /// Gets the name of the Windows feature.
        /// </summary>
        /// <returns>The name of the Windows feature.</returns>
        public string FeatureName { get; private set; }

        /// <summary>
        /// Gets the state of the Windows feature.
        /// </summary>
        /// <returns>The state of the Windows feature.</returns>
        public PackageFeatureState FeatureState { get; private set; }

        /// <summary>
        /// Gets the name of the Windows feature package.
        /// </summary>
        /// <returns>The name of the Windows feature package.</returns>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Gets the description of the Windows feature package.
        /// </summary>
        /// <returns>The description of the Windows feature package.</returns>
        public string Description { get; private set; }

        /// <summary>
        /// Gets whether a restard is required after the last operation.
        /// </summary>
        public RestartType RestartRequired { get; private set; }
    }

}
