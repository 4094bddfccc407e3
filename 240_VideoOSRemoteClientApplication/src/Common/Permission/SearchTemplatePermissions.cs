/*
 * Reads four public-search permissions (read, create, edit, delete) once at construction and keeps
 * them as flags. The master server version is fetched once and handed to each check; a version at
 * or below a fixed threshold grants every permission without a query, while a newer one is asked
 * per security action within a single namespace. Later permission changes are not seen unless a
 * new object is built.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Common.Permission
{
    public class SearchTemplatePermissions : ISearchTemplatePermissions
    {
        [NotNull]
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Security namespace that all four action names below are checked under.
        /// </summary>
        private readonly Guid _searchTemplateSecurityNamespace = new Guid("D2D396E4-819E-4226-AA7F-AF36896D78BC");
        private const string _searchTemplatePublicSearchReadSecurityActionName = "READ_PUBLIC_SEARCH";
        private const string _searchTemplatePublicSearchCreateSecurityActionName = "CREATE_PUBLIC_SEARCH";
        private const string _searchTemplatePublicSearchEditSecurityActionName = "EDIT_PUBLIC_SEARCH";
        private const string _searchTemplatePublicSearchDeleteSecurityActionName = "DELETE_PUBLIC_SEARCH";

        public bool ReadPublicSearch { get; internal set; }
        public bool CreatePublicSearch { get; internal set; }
        public bool EditPublicSearch { get; internal set; }
        public bool DeletePublicSearch { get; internal set; }


        public SearchTemplatePermissions([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            _controllerManager = controllerManager;
            // Fetched once and reused for all four checks rather than once per permission.
            int serverVersion = _controllerManager.ServerCommandController.GetMasterServerVersion(true);

            ReadPublicSearch = GetPermission(serverVersion, securityAction: _searchTemplatePublicSearchReadSecurityActionName);
            CreatePublicSearch = GetPermission(serverVersion, securityAction: _searchTemplatePublicSearchCreateSecurityActionName);
            EditPublicSearch = GetPermission(serverVersion, securityAction: _searchTemplatePublicSearchEditSecurityActionName);
            DeletePublicSearch = GetPermission(serverVersion, securityAction: _searchTemplatePublicSearchDeleteSecurityActionName);
        }

        private bool GetPermission(int serverVersion, string securityAction)
        {
            // Example: a reported version of 1331 or lower returns true with no server call, while
            // 1332 goes on to HasOverallPermission.
            int vmsServerVersion = 1331;
            if (serverVersion <= vmsServerVersion)
            {
                return true;
            }

            return _controllerManager.ServerCommandController.HasOverallPermission(_searchTemplateSecurityNamespace, securityAction);
        }
    }
}
