/*
 * Builds the Property descriptors that the configuration API shows for roles, security actions,
 * client log-on flags, profile paths and user-access queries. Each static method returns a fresh
 * Property with the same fixed settings: not an item reference, no server validation, and SortKey
 * 100. The methods differ in name, value type, default value, whether the property can be set, and
 * how the display name and translation ids are chosen. Most display names come straight from
 * ConfigurationApiResources. Some names get an OEM client name filled in first. The three profile
 * paths are built by GeneralPropertyDefinitions.GetPathProperty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Common.Integration;


namespace VideoOS.Management.Server.ConfigurationApi
{
    internal static class RolesPropertyDefinition
    {
		/// <summary>
		/// The caller supplies both the current value and the enum choices through valueTypes, so
		/// the method itself makes no check that value is one of those choices.
		/// </summary>
		public static Property NamespaceProperty(string value, bool isSettable, ValueTypeInfo[] valueTypes)
		{
			return new Property("SecurityNamespace", value) {
				ValueType = "Enum",
				IsSettable = isSettable,
				DisplayName = ConfigurationApiResources.PropertySecurityNamespace,
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertySecurityNamespace",
				ToolTipTranslationId = "PropertySecurityNamespaceTooltip",
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = valueTypes };
		}		

		/// <summary>
		/// Chooses translation ids before building the property. With namespaceName "N" and
		/// actionId "A" it first tries "PropertySecurityNA" and the tooltip id
		/// "PropertySecurityNATooltip". If the resource lookup gives null or empty text, it falls
		/// back to "PropertySecurityGenericA" and "PropertySecurityGenericATooltip".
		/// </summary>
		public static Property OverallSecurityActionProperty(OverallSecurityConfigurationApi.OverallSecurityValue value, string namespaceName, string actionId, bool isSettable)
		{
            var resourceMgr = ConfigurationApiResources.ResourceManager;
            var translationId = string.Format(CultureInfo.InvariantCulture, "PropertySecurity{0}{1}", namespaceName, actionId);
            var translationToolTip = string.Format(CultureInfo.InvariantCulture, "PropertySecurity{0}{1}Tooltip", namespaceName, actionId);
            try
            {
                if (string.IsNullOrEmpty(resourceMgr.GetString(translationId)))
                {
                    translationId = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}", actionId);
                    translationToolTip = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}Tooltip", actionId);
                }
            }
            catch (MissingManifestResourceException)
            {
                translationId = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}", actionId);
                translationToolTip = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}Tooltip", actionId);
            }
            catch (MissingSatelliteAssemblyException)
            {
                translationId = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}", actionId);
                translationToolTip = string.Format(CultureInfo.InvariantCulture, "PropertySecurityGeneric{0}Tooltip", actionId);
            }
			// The property is named by actionId itself. Its display text is read again using
			// whichever translation id won above, and InsertOemNames then runs on that text. The
			// enum choices always come from OverallSecurityValue, whatever namespace is passed.
			return new Property(actionId, PropertyTypesHelper.GetValue(value)) {
				ValueType = "Enum",
				IsSettable = isSettable,
				DisplayName = RestApi.RestApiCache.ConfigurationApiManager.InsertOemNames(resourceMgr.GetString(translationId)),
				ItemReference = false,
				ServerValidation = false,
				TranslationId = translationId,
                ToolTipTranslationId = translationToolTip,
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(OverallSecurityConfigurationApi.OverallSecurityValue)) };
		}

		/// <summary>
		/// bool.ToString gives "True" or "False", and that string is stored as the value of this
		/// "Tick" property.
		/// </summary>
		public static Property DualAuthorizationRequiredProperty(bool dualAuthorizationRequired)
		{
			return new Property("DualAuthorizationRequired", dualAuthorizationRequired.ToString()) {
				ValueType = "Tick",
				IsSettable = true,
				DisplayName = ConfigurationApiResources.PropertyRoleDualAuthorizationRequired,
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertyRoleDualAuthorizationRequired",
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos() };
		}

		public static Property MakeUsersAnonymousDuringPTZSessionProperty(bool makeUsersAnonymousDuringPTZSession)
		{
			return new Property("MakeUsersAnonymousDuringPTZSession", makeUsersAnonymousDuringPTZSession.ToString()) {
				ValueType = "Tick",
				IsSettable = true,
				DisplayName = ConfigurationApiResources.PropertyRoleMakeUsersAnonymousDuringPTZSession,
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertyRoleMakeUsersAnonymousDuringPTZSession",
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos() };
		}

		/// <summary>
		/// The role type is exposed read-only and hidden from the UI. Its allowed values are listed
		/// from the RoleType enum.
		/// </summary>
		public static Property RoleTypeProperty(RoleType roleType)
		{
			return new Property("RoleType", roleType.ToString()) {
				ValueType = "Enum",
				IsSettable = false,
				DisplayName = ConfigurationApiResources.PropertyRoleType,
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertyRoleType",
				UIImportance = UIImportance.Hidden,
				SortKey = 100,
				ValueTypeInfos = PropertyTypesHelper.GetPropertyValueInfoItems(typeof(RoleType)) };
		}		

		/// <summary>
		/// The "{MobileClientNameShort}" placeholder in the resource text is replaced with the OEM
		/// mobile client short name each time this is called.
		/// </summary>
		public static Property AllowMobileClientLogOnProperty(bool allowMobileClientLogOn)
		{
			return new Property("AllowMobileClientLogOn", allowMobileClientLogOn.ToString()) {
				ValueType = "Tick",
                IsSettable = true,
				DisplayName = ConfigurationApiResources.PropertyRoleAllowMobileClientLogOn.Replace("{MobileClientNameShort}", OemResources.Instance.MobileServer.MobileClientNameShort),
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertyRoleAllowMobileClientLogOn",
				ToolTipTranslationId = "PropertyRoleAllowMobileClientLogOnToolTip",
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos() };
		}		

		/// <summary>
		/// Same pattern as the mobile flag, but it replaces "{OemClientName}" with the OEM Smart
		/// Client name.
		/// </summary>
		public static Property AllowSmartClientLogOnProperty(bool allowSmartClientLogOn)
		{
			return new Property("AllowSmartClientLogOn", allowSmartClientLogOn.ToString()) {
				ValueType = "Tick",
				IsSettable = true,
				DisplayName = ConfigurationApiResources.PropertyRoleAllowSmartClientLogOn.Replace("{OemClientName}", OemResources.Instance.SmartClient.ClientName),
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertyRoleAllowSmartClientLogOn",
				ToolTipTranslationId = "PropertyRoleAllowSmartClientLogOnToolTip",
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos() };
		}		

		/// <summary>
		/// The "{WebClientNameShort}" placeholder takes its value from the MobileServer section of
		/// the OEM resources, not the SmartClient one.
		/// </summary>
		public static Property AllowWebClientLogOnProperty(bool allowWebClientLogOn)
		{
			return new Property("AllowWebClientLogOn", allowWebClientLogOn.ToString()) {
				ValueType = "Tick",
				IsSettable = true,
				DisplayName = ConfigurationApiResources.PropertyRoleAllowWebClientLogOn.Replace("{WebClientNameShort}", OemResources.Instance.MobileServer.WebClientNameShort),
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertyRoleAllowWebClientLogOn",
				ToolTipTranslationId = "PropertyRoleAllowWebClientLogOnToolTip",
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos() };
		}		

		/// <summary>
		/// propertyName serves three roles: the resource key for the display name, the translation
		/// id, and the base of the tooltip id. For example, "X" yields the tooltip id "XToolTip".
		/// ResourceManager.GetString returns null for a key it does not find, so displayName can be
		/// null here.
		/// </summary>
		public static Property TimeProfileProperty(string propertyName, string pathValue)
		{
			var displayName = ConfigurationApiResources.ResourceManager.GetString(propertyName);
			var property = GeneralPropertyDefinitions.GetPathProperty(propertyName, displayName, pathValue, new List<string> { "TimeProfile" }, propertyName, true);
			// The tooltip id is set on the object after GetPathProperty returns, because that
			// helper is not given one.
			property.ToolTipTranslationId = propertyName + "ToolTip";
			return property;
		}

		public static Property ClientProfileProperty(string pathValue)
		{
			var displayName = ConfigurationApiResources.PropertyClientProfile;
			// Unlike the time and evidence-lock profiles, this call passes false as the last
			// argument to GetPathProperty.
			var property = GeneralPropertyDefinitions.GetPathProperty("ClientProfile", displayName, pathValue, new List<string>{ "ClientProfile" }, "PropertyClientProfile", false);
			property.ToolTipTranslationId = "PropertyClientProfileToolTip";
			return property;
		}

		/// <summary>
		/// No tooltip translation id is set here, unlike the time and client profile properties.
		/// </summary>
		public static Property EvidenceLockProfileProperty(string pathValue)
		{
			var displayName = ConfigurationApiResources.PropertyEvidenceLockProfile;
			return GeneralPropertyDefinitions.GetPathProperty("EvidenceLockProfile", displayName, pathValue, new List<string> { "EvidenceLockProfile" }, "PropertyEvidenceLockProfile", true);
		}

		/// <summary>
		/// A settable path property that starts with no path selected and has an empty translation
		/// id. Its single ValueTypeInfo, "PathAllowAllItemType", is the only type hint it carries.
		/// </summary>
		public static Property QueryUsersWithAccessProperty()
		{
			return new Property("QueryUsersWithAccessPath", "") {
				ValueType = "Path",
				IsSettable = true,
				DisplayName = ConfigurationApiResources.QueryUsersWithAccessPath,
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "",
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = new[] {
					new ValueTypeInfo { Name = "PathAllowAllItemType", Value = "" } } };
		}

		/// <summary>
		/// Defaults are literal lowercase strings: "true" here and for ExpandGroups, "false" for
		/// IncludeGroups. The bool-based methods above produce "True" or "False" instead.
		/// </summary>
		public static Property IncludeAdministratorsProperty()
		{
			return new Property("IncludeAdministrators", "true") {
				ValueType = "Tick",
				IsSettable = true,
				DisplayName = ConfigurationApiResources.PropertyIncludeAdministrators,
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertyIncludeAdministrators",
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos() };
		}

		public static Property ExpandGroupsProperty()
		{
			return new Property("ExpandGroups", "true") {
				ValueType = "Tick",
				IsSettable = true,
				DisplayName = ConfigurationApiResources.PropertyExpandGroups,
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertyExpandGroups",
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos() };
		}

		public static Property IncludeGroupsProperty()
		{
			return new Property("IncludeGroups", "false") {
				ValueType = "Tick",
				IsSettable = true,
				DisplayName = ConfigurationApiResources.PropertyIncludeGroups,
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertyIncludeGroups",
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos() };
		}

		/// <summary>
		/// Has the same shape as QueryUsersWithAccessProperty, but sets a translation id.
		/// </summary>
		public static Property RelatedObjectPath()
		{
			return new Property("RelatedObjectPath", "") {
				ValueType = "Path",
				IsSettable = true,
				DisplayName = ConfigurationApiResources.RelatedObjectPath,
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "RelatedObjectPath",
				UIImportance = UIImportance.Default,
				SortKey = 100,
				ValueTypeInfos = new[] {
					new ValueTypeInfo { Name = "PathAllowAllItemType", Value = "" } } };
		}

		/// <summary>
		/// A free-text property with no ValueTypeInfos, so it lists no allowed values.
		/// </summary>
		public static Property ActionId()
		{
			return new Property("ActionId", "") {
				ValueType = "String",
				IsSettable = true,
				DisplayName = ConfigurationApiResources.PropertyActionId,
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertyActionId",
				UIImportance = UIImportance.Default,
				SortKey = 100 };
		}

		/// <summary>
		/// A read-only "Tick" property. Unlike the other ticks, it gets no ValueTypeInfos.
		/// </summary>
		public static Property IsPermitted(bool isPermitted)
		{
			return new Property("IsPermitted", isPermitted.ToString())
			{
				ValueType = "Tick",
				IsSettable = false,
				DisplayName = ConfigurationApiResources.PropertyIsPermitted,
				ItemReference = false,
				ServerValidation = false,
				TranslationId = "PropertyIsPermitted",
				UIImportance = UIImportance.Default,
				SortKey = 100
			};
		}
	}
}
