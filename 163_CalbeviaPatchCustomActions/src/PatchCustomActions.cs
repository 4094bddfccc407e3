using Microsoft.Deployment.WindowsInstaller;
using System;

namespace Calbevia.Patch.CustomActions
{
    /// <summary>
    /// The entry points that the patch package's custom action table names. The PATCH_PRODUCT
    /// property names the product (a <see cref="ProductName"/>, such as ManagementServer); each
    /// entry runs that product's step, and an error fails the installation.
    /// </summary>
    public static class PatchCustomActions
    {
        public const string ProductNameProperty = "PATCH_PRODUCT";

        [CustomAction]
        public static ActionResult BeforeUpdateAction(Session session)
        {
            return Run(session, ActionTargetName.BeforeUpdateAction);
        }

        [CustomAction]
        public static ActionResult AfterUpdateAction(Session session)
        {
            return Run(session, ActionTargetName.AfterUpdateAction);
        }

        private static ActionResult Run(Session session, ActionTargetName target)
        {
            try
            {
                var customAction = CustomActionHelper.GetByName(session[ProductNameProperty]);
                if (target == ActionTargetName.BeforeUpdateAction)
                {
                    customAction.BeforeUpdateAction(session);
                }
                else
                {
                    customAction.AfterUpdateAction(session);
                }
                return ActionResult.Success;
            }
            catch (Exception ex)
            {
                session.Log($"{target}: Error={ex}");
                return ActionResult.Failure;
            }
        }
    }
}
