/*
 * Bundles the overall permission sets; its one member, search template permissions, is built once
 * in the constructor and then kept.
 */
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Common.Permission
{
    public class OverallPermissions : IOverallPermissions
    {
        public ISearchTemplatePermissions SearchTemplatePermissions { get; private set; }


        internal OverallPermissions([NotNull] IControllerManager controllerManager)
        {
            // Construction queries the server, so a usable controller manager is needed here.
            SearchTemplatePermissions = new SearchTemplatePermissions(controllerManager);
        }
    }
}
