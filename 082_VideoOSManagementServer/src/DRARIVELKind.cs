/*
 * DRARIVELKind holds the metadata of one plugin kind, and its static helpers open a kind component
 * for each call, query or change kinds, and maintain the security namespaces that carry a kind's
 * actions. Every helper that changes kinds or namespaces ends by reinitializing the name lookup
 * service's plugin namespaces, so lookups reflect the new state. SecurityActionAndNames packs the
 * action id and display names into one separator-joined string for storage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.Management.Server
{
    internal sealed class DRARIVELKind
    {
        /// <summary>
        /// Joins SecurityAction and SecurityActionNames in the combined property.
        /// </summary>
        private const char SecurityActionSeparator = ';';

        #region Properties

        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid PluginId { get; set; }

        public string PluginName { get; set; }

        public int DataVersion { get; set; }

        public string KindType { get; set; }

        public string SecurityAction { get; set; }

        public string SecurityActionNames { get; set; }

        public Guid ParentKindId { get; set; }

        public DateTime LastModified { get; set; }

        public string ModifiedUser { get; set; }

        // !!!! Do not change Actions name. It need be compatible in 4.0a !!!!
        public string SecurityActionAndNames
        {
            // Returns an empty string only when both parts are empty; otherwise both are joined
            // even if one is empty, so action "X" with no names gives "X;".
            get
            {
                if (string.IsNullOrEmpty(SecurityAction) && string.IsNullOrEmpty(SecurityActionNames))
                {
                    return string.Empty;
                }
                else
                {
                    return SecurityAction + SecurityActionSeparator + SecurityActionNames;
                }
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    SecurityAction = string.Empty;
                    SecurityActionNames = string.Empty;
                }
                else
                {
                    // Only the first two parts are used: "A;B;C" sets action A and names B and
                    // drops C, while "A" sets both to A.
                    string[] names = value.Split(SecurityActionSeparator);
                    SecurityAction = names[0];
                    if (names.Length > 1)
                    {
                        SecurityActionNames = names[1];
                    }
                    else
                    {
                        SecurityActionNames = SecurityAction;
                    }
                }
            }
        }

        /// <summary>
        /// Kinds are shown on the GIS map unless this is set to false.
        /// </summary>
        public bool DisplayOnGisMap { get; set; } = true;
        #endregion Properties

        #region Methods

        public static Dictionary<Guid, string> GetPlugins(IGeminiRequestContext requestContext)
        {
            using (IMIPKindComponent drarivelKindComponent = requestContext.CreateDRARIVELKindComponent())
            {
                return drarivelKindComponent.QueryPlugins();
            }
        }

        /// <summary>
        /// Callers in DRARIVELItem treat a null result as an unknown kind.
        /// </summary>
        public static DRARIVELKind GetKind(IGeminiRequestContext requestContext, Guid kind)
        {
            using (IMIPKindComponent drarivelKindComponent = requestContext.CreateDRARIVELKindComponent())
            {
                return drarivelKindComponent.QueryKind(kind);
            }
        }

        public static List<DRARIVELKind> GetKinds(IGeminiRequestContext requestContext)
        {
            using (IMIPKindComponent drarivelKindComponent = requestContext.CreateDRARIVELKindComponent())
            {
                return drarivelKindComponent.QueryKinds().ToList();
            }
        }

        public static List<DRARIVELKind> GetKinds(IGeminiRequestContext requestContext, Guid pluginId)
        {
            using (IMIPKindComponent drarivelKindComponent = requestContext.CreateDRARIVELKindComponent())
            {
                return drarivelKindComponent.QueryKindsByPluginId(pluginId).ToList();
            }
        }

        public static List<DRARIVELKind> GetKindsByParentKind(IGeminiRequestContext requestContext, Guid parentKind)
        {
            using (IMIPKindComponent drarivelKindComponent = requestContext.CreateDRARIVELKindComponent())
            {
                return drarivelKindComponent.QueryKindsByParentKindId(parentKind).ToList();
            }
        }

        public static void SaveKind(IGeminiRequestContext requestContext, DRARIVELKind kind)
        {
            using (IMIPKindComponent drarivelKindComponent = requestContext.CreateDRARIVELKindComponent())
            {
                drarivelKindComponent.SaveKind(kind);
            }

            // Refreshed after the component is disposed, so lookups see the saved kind.
            requestContext.GetNameLookupService().InitializeDrarivelNamespaces(requestContext);
        }

        /// <summary>
        /// Only administrators may delete; the check runs before the component is opened.
        /// </summary>
        public static void DeleteKind(IGeminiRequestContext requestContext, Guid kindId)
        {
            //delete one kind means delete all dependent items...

            if (!requestContext.GetSecurityManagerService().IsAdministrator(requestContext))
            {
                throw new UnauthorizedAccessException();
            }

            using (IMIPKindComponent drarivelKindComponent = requestContext.CreateDRARIVELKindComponent())
            {
                drarivelKindComponent.DeleteKind(kindId);
            }

            // When we delete a kind, all items also be deleted in the DB. We'll notice
            // the nameLookupService to delete items in names list manually
            requestContext.GetNameLookupService().InitializeDrarivelNamespaces(requestContext);
        }

        /// <summary>
        /// New actions get permission bits by doubling from the highest existing bit, or from 1 for
        /// a new namespace; with existing bits 2 and 4, two new actions get 8 and 16. Actions
        /// already present by Name keep their bit and display name. Returns true when the namespace
        /// did not exist or an action was added.
        /// </summary>
        public static bool RegisterNamespace(IGeminiRequestContext requestContext, Guid namespaceid,
            string kindName, List<string> actions, List<string> actionNames, bool visible)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            // Ids and display names are paired by position, so the two lists must have the same
            // length.
            if (actions.Count != actionNames.Count)
            {
                throw new ArgumentException(String.Format("DRARIVELKind: SecurityAction id and name count incorrect, {0}, {1}", actions.Count, actionNames.Count));
            }
            List<ActionDefinition> namespaceActions = new List<ActionDefinition>();
            ulong index = 1;
            IGeminiSecurityNamespace existingKind = securityManagerService.GetSecurityNamespace(requestContext, namespaceid);
            if (existingKind != null)
            {
                namespaceActions = existingKind.NamespaceInfo.Actions;
                foreach (var action in namespaceActions)
                {
                    if (action.PermissionBit > index)
                    {
                        index = action.PermissionBit;
                    }
                }
            }
            bool addedActions = false;
            for (int i = 0; i < actions.Count; i++)
            {
                string _name = actions[i];
                string _displayName = actionNames[i];
                bool existed = false;
                foreach (var action in namespaceActions)
                {
                    // Matching is by exact, case-sensitive Name only.
                    if (action.Name == _name)
                    {
                        existed = true;
                        break;
                    }
                }
                if (!existed)
                {
                    addedActions = true;
                    index = index * 2;
                    namespaceActions.Add(new ActionDefinition() { DisplayName = _displayName, Name = _name, NamespaceId = kindName.ToString().ToUpperInvariant(), Visible = visible, PermissionBit = index });
                }
            }

            // Nothing is written and no refresh runs when every action already existed.
            if (addedActions)
            {
                SecurityNamespaceInfo si = new SecurityNamespaceInfo()
                {
                    NamespaceId = namespaceid.ToString().ToUpperInvariant(),
                    DisplayName = kindName,
                    Name = kindName,
                    UserDefined = true,
                    Structure = (int)SecurityNamespaceStructure.Hierarchical,
                    Separator = '/',
                    Actions = namespaceActions
                };
                if (existingKind == null)
                {
                    securityManagerService.CreateSecurityNamespace(requestContext, si, Guid.Empty.ToString());
                }
                else
                {
                    securityManagerService.UpdateSecurityNamespace(requestContext, si);
                }

                requestContext.GetNameLookupService().InitializeDrarivelNamespaces(requestContext);
            }
            return existingKind == null || addedActions;
        }

        public static void UnRegisterNamespace(IGeminiRequestContext requestContext, Guid kindId)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            try
            {
                // Any exception from the delete is traced and ignored, so the namespace refresh
                // below still runs.
                securityManagerService.DeleteSecurityNamespace(requestContext, kindId);
            }
            catch (System.Exception)
            {
                System.Diagnostics.Trace.WriteLine("Ignoring stored procedure issue for security_delete_namespace.sql");
            }

            requestContext.GetNameLookupService().InitializeDrarivelNamespaces(requestContext);
        }
        #endregion Methods
    }
}
