using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.ConfigurationApi.AccessControl
{
    public static class Constants
    {
        public const string PropertyNameRuleGroup = "RuleGroup";

        public const string PropertyNameExternalId = "ExternalId";

        public const string PropertyNameInternalUnitPath = "InternalUnitPath";
        
        public const string AccessControlRuleGroupItemType = "AccessControlRuleGroup";
        
        /// <summary>
        /// Kind value that marks a DRARIVEL object as an access control object; CollectAllACUnitChildren
        /// rejects anything else.
        /// </summary>
        internal const string AccessControlSourceItemKind = "6d3bdb33-d913-470f-8784-3dd4ee94db8c";
        
        public const string AccessControlUngroupedId = "9EA76B67-E0FF-4A8F-A904-F4DB1DB6A9CF"; // ID of the 'fake' node for ungrouped members

        internal static Guid AccessControlPluginId = new Guid("BB529DE8-608E-4EBB-B796-889504E54670");

        internal static Guid AccessControlSecurityNamespace = SecurityNamespaceIdentifier.AccessControlUnits;
    }
}
