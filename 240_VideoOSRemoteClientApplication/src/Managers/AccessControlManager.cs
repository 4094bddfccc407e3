/*
 * Resolves the access control service during construction and passes it the product name and an
 * application data path named for access control. The object keeps no state of its own.
 */
using VideoOS.RemoteClient.AccessControl;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;

namespace VideoOS.RemoteClient.Application.Managers
{
    internal class AccessControlManager
    {
        public AccessControlManager()
        {
            var acm = NotRecommendedIoCUtils.ResolveDependency<IAccessControlManager>(true);
            acm.SetApplicationValues(OemResourceController.Instance.ProductNameString, ApplicationDataPath.BuildApplicationDataFilePath("AccessControl"));
        }
    }
}
