/*
 * Exposes access-control systems, units and their folders through the configuration API by
 * forwarding each call to one ConfigurationApiService built in the constructor. That service gets
 * a single DRARIVELObjectProxy, which is also shared by the invokable method handlers, so every
 * handler and the service work through one proxy instance. Reads go straight to the service.
 * Writes (InvokeMethod, SetItem and ValidateItem) first call
 * GroupMemberUtility.HasManagementPermission with the path id. InvokeMethod sends
 * "ChangeSecurityPermissions" to the inherited security handling instead of the service.
 */
using VideoOS.Management.Server.ConfigurationApi.AccessControl;
using VideoOS.Management.Server.ConfigurationApi.AccessControl.Builders;
using VideoOS.Management.Server.ConfigurationApi.AccessControl.Methods;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.ConfigurationApi.Validators;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [VideoOS.Management.Common.EntityName("ConfigAPIAccessControlSystem")]
    [VideoOS.Management.Common.EntityName("ConfigAPIAccessControlSystemFolder")]
    [VideoOS.Management.Common.EntityName("ConfigAPIAccessControlUnit")]
    [VideoOS.Management.Common.EntityName("ConfigAPIAccessControlUnitFolder")]

    internal class AccessControlConfigurationApi : SecurityConfigurationApi, IConfigurationApiSupport
    {
        /// <summary>
        /// Built once per instance in the constructor and never reassigned, so every request on
        /// this object reaches the same service and method providers.
        /// </summary>
        private readonly IConfigurationApiSupport _service;

        public AccessControlConfigurationApi()
        {
            // One proxy is shared by the three method objects and the service, so they all act on
            // the same object state.
            DRARIVELObjectProxy drarivelObjectProxy = new DRARIVELObjectProxy();
            MethodProvider methods = new MethodProvider(
                new IMethod[]
                {
                    new GetInternalUnitPath(drarivelObjectProxy)
                }
            );

            // Group membership changes are kept in their own provider and passed to the service as
            // a separate argument from the plain methods above.
            MethodProvider methodsWithUserPermissions = new MethodProvider(
                new IMethod[]
                {
                    new AddGroupMember(drarivelObjectProxy), new RemoveGroupMember(drarivelObjectProxy)
                }
            );

            _service = new ConfigurationApiService(new ConfigurationItemBuilder(), methods, methodsWithUserPermissions, new CommonValidator(), new DRARIVELServerGroupProxy(), drarivelObjectProxy);
        }

        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            return _service.GetChildItems(requestContext, path);
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            return _service.GetItem(requestContext, path);
        }

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            // Runs before the method name is checked, so both the security branch and the service
            // branch go through the same permission call for the target id.
            GroupMemberUtility.HasManagementPermission(requestContext, path.Id);
            // Exact, case-sensitive string match; any other name, in any letter case, falls
            // through to the service.
            if (method == "ChangeSecurityPermissions")
                return InvokeSecurityMethod(requestContext, item, path, method);

            return _service.InvokeMethod(requestContext, item, path, parentPath, method);
        }

        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {            
            GroupMemberUtility.HasManagementPermission(requestContext, path.Id);
            return _service.SetItem(requestContext, item, path, parentPath);
        }

        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {            
            GroupMemberUtility.HasManagementPermission(requestContext, path.Id);
            return _service.ValidateItem(requestContext, item, path, parentPath);
        }


        public override bool SetSecurityOnRoleOnly()
        {
            return true;
        }

        /// <summary>
        /// Removes the ADMIN_SECURITY action for the AccessControlGroup and AccessControlUnit item
        /// types. Because this is an expression-bodied property, each read builds a new dictionary,
        /// so a caller that changes the result does not affect later reads.
        /// </summary>
        protected override System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>? ItemTypeActionsToExclude =>
            new ()
            {
                {
                    "AccessControlGroup",
                    new ()
                    {
                        "ADMIN_SECURITY",
                    }
                },
                {
                    "AccessControlUnit",
                    new ()
                    {
                        "ADMIN_SECURITY",
                    }
                },                
            };
    }  
}
