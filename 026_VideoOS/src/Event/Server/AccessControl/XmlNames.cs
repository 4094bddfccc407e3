/*
 * Names used in the access control environment XML, grouped by section: version, global settings
 * with user defined categories, systems with their plugins, and per user personalized
 * configurations.
 */
namespace VideoOS.Event.Server.AccessControl
{
    static class XmlNames
    {
        public const string AccessControlEnvironment = "AccessControlEnvironment";
        public const string Version = "Version";

        public const string GlobalSettings = "GlobalSettings";
        public const string UserDefinedCategories = "UserDefinedCategories";

        public const string AccessControlSystems = "AccessControlSystems";
        public const string AccessControlPlugin = "AccessControlPlugin";
        /// <summary>
        /// Plugin and system ids both use the name Id, so only the element they sit under tells
        /// them apart.
        /// </summary>
        public const string AccessControlPluginId = "Id";
        public const string AccessControlSystem = "AccessControlSystem";
        public const string AccessControlSystemId = "Id";

        public const string PersonalizedConfigurations = "PersonalizedConfigurations";
        public const string PersonalizedConfiguration = "PersonalizedConfiguration";
        public const string Users = "Users";
        public const string UserName = "UserName";

        /// <summary>
        /// Names for a mapping id, a last changed time and a configuration version.
        /// </summary>
        public const string MappingId = "MappingId";
        public const string LastChanged = "LastChanged";
        public const string ConfigVersion = "ConfigVersion";
    }
}
