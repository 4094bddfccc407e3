using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{
    /// <summary>
    /// Holds a condition and related metadata.
    /// </summary>
    internal struct ConditionParameter
    {
        /// <summary>
        /// Name of the XML parameter that holds the value of this condition.
        /// </summary>
        public string ParameterName;

        public ConditionType ConditionType;
    }
}
