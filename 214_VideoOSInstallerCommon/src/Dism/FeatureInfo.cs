/*
 * Immutable copy of one feature's details as QueryFeatureInfo reads them from DISM: name, state,
 * display name, description and whether enabling it needs a restart.
 */
namespace VideoOS.Installer.Common.Dism
{
    public class FeatureInfo
    {
        private FeatureInfo()
        {

        }
        public FeatureInfo(string featureName, PackageFeatureState featureState, string displayName, string description, RestartType restartRequired)
        {
            FeatureName = featureName;
            FeatureState = featureState;
            DisplayName = displayName;
            Description = description;
            RestartRequired = restartRequired;
        }
        /// <summary>
        /// Private setters mean these values are fixed by the public constructor.
        /// </summary>
        public string FeatureName { get; private set; }
        public PackageFeatureState FeatureState { get; private set; }
        public string DisplayName { get; private set; }
        public string Description { get; private set; }
        public RestartType RestartRequired { get; private set;}
    }
}
