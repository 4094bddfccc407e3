using System;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    /// <summary>
    /// XmlNames class definition.
    /// </summary>
    public static class XmlNames
    {
        /// <summary>
        /// XML root name.
        /// </summary>
        public const string AccessControlEnvironment = "AccessControlEnvironment";

		/// <summary>
		/// AccessControlEnvironment Version
		/// </summary>
		public const string Version = "Version";
		/// <summary>
		/// Global Settings
		/// </summary>
		public const string GlobalSettings = "GlobalSettings";
		/// <summary>
		/// User defined categories
		/// </summary>
		public const string UserDefinedCategories = "UserDefinedCategories";
		
		/// <summary>
		/// Access Control Systems.
		/// </summary>
		public const string AccessControlSystems = "AccessControlSystems";
        /// <summary>
        /// Access Control Plugin.
        /// </summary>
        public const string AccessControlPlugin = "AccessControlPlugin";
        /// <summary>
        /// Access Control plugin ID.
        /// </summary>
        public const string AccessControlPluginId = "Id";
        /// <summary>
        /// Access Control System.
        /// </summary>
        public const string AccessControlSystem = "AccessControlSystem";
        /// <summary>
        /// Access Control system ID.
        /// </summary>
        public const string AccessControlSystemId = "Id";
        /// <summary>
        /// Personalized configuration for plugin.
        /// </summary>
        public const string PersonalizedConfigurations = "PersonalizedConfigurations";
        /// <summary>
        /// Personalized configuration.
        /// </summary>
        public const string PersonalizedConfiguration = "PersonalizedConfiguration";
        /// <summary>
        /// Users.
        /// </summary>
        public const string Users = "Users";
        /// <summary>
        /// User name.
        /// </summary>
        public const string UserName = "Username";
        /// <summary>
        /// Mapping id.
        /// </summary>
        public const string MappingId = "MappingId";
        /// <summary>
        /// Last change.
        /// </summary>
        public const string LastChanged = "LastChanged";
        /// <summary>
        /// Config version.
        /// </summary>
        public const string ConfigVersion = "ConfigVersion";
    }
}
