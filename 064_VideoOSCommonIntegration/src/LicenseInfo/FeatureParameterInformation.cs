using System.Diagnostics;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Hold license feature parameter information
    /// </summary>
    [DebuggerDisplay("FeatureParameterInformation: {Name}, {Value}")]
    public class FeatureParameterInformation
    {
        /// <summary>
        /// Feature parameter name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Feature parameter display name
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// Feature parameter value
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Create a FeatureParameterInformation instance
        /// </summary>
        /// <param name="name">Technical name</param>
        /// <param name="displayName">Display name</param>
        /// <param name="value">Parameter value</param>
        public FeatureParameterInformation(string name, string displayName, string value)
        {
            Name = name;
            DisplayName = displayName;
            Value = value;
        }
    }
}
