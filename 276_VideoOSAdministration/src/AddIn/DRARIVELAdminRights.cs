/*
 * Builds and serves the security metadata the administration client uses for plugin item nodes,
 * and answers permission checks against the server. Initialize queries every security namespace
 * once, then walks each plugin's item node tree. For nodes and plugins that declare security
 * actions, it creates or updates a server namespace, adding invisible Read, Edit and Manage
 * security actions when they are absent. It also records a DrarivelNodeInfo for each non-hidden
 * node in one static dictionary. GetDrarivelResources and GetDrarivelIcons copy names and icons
 * out of that dictionary under its lock, and Deinitialize empties it. The Is...Allowed methods
 * never read the dictionary: they map a plugin to its id, or a node to its root kind, and ask
 * StaticApp.App.HasPermission at path "/".
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using System.Linq;
using VideoOS.Administration.Client;
using VideoOS.Platform.Util;
using Image = System.Drawing.Image;
using VideoOS.Management.Common;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// All state lives in static fields, so one set of node infos and one set of lookup maps is
    /// shared by the whole process.
    /// </summary>
    public static class DRARIVELAdminRights
    {
        // same as used in VideoOS.Management.VmoClient.Security.Security where it is not public
        private const string Read = "GENERIC_READ";
        /// <summary>
        /// Read, Edit and AdministrateSecurity are appended as invisible actions to every namespace
        /// this class creates or updates whenever the plugin or node has not declared them.
        /// IsViewAllowed checks Read, and the edit, create and delete checks all check Edit.
        /// </summary>
        private const string Edit = "GENERIC_WRITE";
        private const string AdministrateSecurity = "ADMIN_SECURITY";

        /// <summary>
        /// These two action ids get fixed names in GetDisplayName only under the Access Control
        /// plugin id.
        /// </summary>
        private const string AccessControlShowCardholderTabActionId = "VIEW_CARDHOLDER_TAB";
        private const string ReceiveAccessControlNotificationsActionId = "GENERIC_NOTIFY";
        
        //used by Alarms plugin
        private const string AlarmDisableActionId = "GENERIC_DISABLE";
        /// <summary>
        /// Holds the same string as ReceiveAccessControlNotificationsActionId, which the event
        /// server branch of GetDisplayName matches, so this value gets "Receive notifications"
        /// there too.
        /// </summary>
        private const string AlarmNotifyActionId = "GENERIC_NOTIFY";
        
        /// <summary>
        /// Keyed by the namespace id string from BuildNamespaceId. The dictionary itself is the
        /// lock object for Initialize, Deinitialize and the two copy methods.
        /// </summary>
        private static Dictionary<string, DrarivelNodeInfo> _drarivelNodeInfos = new Dictionary<string, DrarivelNodeInfo>();

        // known name spaces

        // The actions in this namespace are shared between "Alarm Settings" and "Alarm Data Settings". The actions for the 'Sound' are stored in another namespace
        readonly static Guid AlarmsDataId = new Guid("d0bc0d25-1f1e-41d0-8606-5aa321d360a3");
        /// <summary>
        /// Kinds listed in NodeShareDictionary, such as this one, get neither a node info nor a
        /// namespace of their own in BuildNodeInfo, and IsAllowed checks them in AlarmsNsId.
        /// </summary>
        readonly static Guid AlarmsSoundId = new Guid("2eb4a521-063a-4c9f-b415-9fc78411c1f8");

        /// <summary>
        /// Both event namespace ids are keys in OrderDictionary and members of _internalKinds, so
        /// nodes rooted at them are always checked with the server, even with no declared actions.
        /// </summary>
        readonly static Guid GenericEventNsId = new Guid("d4d19c01-03f2-4ac6-9d2b-5356b5de62f1");

        //used by Access Control plugin
        readonly static Guid AccessControlNsId = new Guid("B71FD628-E593-42FC-B528-5A927EA9BDA4");

        //used by Alarms plugin
        readonly static Guid AlarmDefinitionNsId = new Guid("9807ca8a-46c2-45ed-9446-6423dae2cd88");

        /// <summary>
        /// Equal as a Guid to the last entry in _internalKinds, because Guid parsing ignores letter
        /// case, so a root of this kind is always checked with the server.
        /// </summary>
        readonly static Guid MobileServerNsId = new Guid("9947f340-397c-483b-9e03-f27253f7f403");

        readonly static Guid AnalyticsEventNsId = new Guid("2E319F3E-0350-4DF1-90C6-633EAD31C117");

        /// <summary>
        /// Same Guid value as AlarmDefinitionNsId; NodeShareDictionary maps both shared alarm kinds
        /// to it.
        /// </summary>
        readonly static Guid AlarmsNsId = new Guid("9807ca8a-46c2-45ed-9446-6423dae2cd88");

        /// <summary>
        /// Plugin id whose Edit, Read and AdministrateSecurity actions GetDisplayName renames to
        /// fixed English names.
        /// </summary>
        readonly static Guid ONVIFDefinitionId = new Guid("24A01849-A322-4AD3-8284-0EBCEB1A8036");

        // Map used to order namespaces under a parent namespace. namespaces not found in this map will not be ordered
        readonly static Dictionary<Guid, Guid> OrderDictionary = new Dictionary<Guid, Guid>
            {
                { GenericEventNsId, AnalyticsEventNsId },
                { AlarmDefinitionNsId, AccessControlNsId },
                { AnalyticsEventNsId, SecurityNamespaceIdentifier.UserDefinedEvent },
                { MobileServerNsId, SecurityNamespaceIdentifier.FailoverServer },
                { AccessControlNsId, SecurityNamespaceIdentifier.Site },
            };

        // If not listed here it is assumed that ItemKind is also NamespaceId
        readonly static Dictionary<Guid, Guid> NodeShareDictionary = new Dictionary<Guid, Guid>
        {
            { AlarmsDataId, AlarmsNsId },   // Alarms set up as child under Alarms Data set up
            { AlarmsSoundId, AlarmsNsId },
        };

        /// <summary>
        /// Root kinds listed here skip the shortcut in IsAllowed that grants access to any root
        /// declaring no SecurityActions.
        /// </summary>
        private static HashSet<Guid> _internalKinds = new HashSet<Guid>
        {
            AnalyticsEventNsId,
            GenericEventNsId,
            new Guid("9A1492D1-FCA0-44D7-BA9C-3699C99063A7"),	// Alarm Manager / Server Tasks
            new Guid("B4EE79CC-7D0B-449F-A53A-EBF0A3D1F14B"),	// System Configuration/Storage
            new Guid("9947F340-397C-483B-9E03-F27253F7F403"),	// System Monitor
        };

        /// <summary>
        /// String of the parent namespaceId
        /// </summary>
        /// <param name="myNamespaceId"></param>
        /// <param name="infos"></param>
        /// <returns></returns>
        private static string FindPlacement(string myNamespaceId, Dictionary<Guid, SecurityNamespaceInfo> infos)
        {
            // Throws FormatException if myNamespaceId is not a Guid string; the only caller passes
            // BuildNamespaceId output, which always parses.
            var namespaceGuid = new Guid(myNamespaceId);
            // Follows OrderDictionary links until a target exists in infos. Example:
            // GenericEventNsId maps to AnalyticsEventNsId; if that is not on the server, the call
            // recurses with AnalyticsEventNsId, which maps to UserDefinedEvent, and so on. A Guid
            // with no entry ends the chain with Guid.Empty, meaning top level.
            if (OrderDictionary.ContainsKey(namespaceGuid))
            {
                var orderAfter = OrderDictionary[namespaceGuid];
                if (infos.ContainsKey(orderAfter))
                {
                    return orderAfter.ToString();
                }

                // infos is the snapshot taken at the start of Initialize, so a namespace created
                // earlier in the same pass is never found as a target.
                return FindPlacement(orderAfter.ToString(), infos);
            }

            return Guid.Empty.ToString();
        }

        /// <summary>
        /// Initializes the DRARIVEL Admin Rights service. Must be called from the UI thread which sets up STS communication.
        /// </summary>
        public static void Initialize()
        {
            // The proxy is fetched once and passed down to every create, update and register call
            // made in this pass.
            SecurityProxy securityProxy = StaticApp.App.VmoClient.ServerConnection.GetClientProxy<SecurityProxy>();

            // An empty filter string is passed. The array is kept for case-insensitive id matching
            // in BuildNodeInfo, and is also indexed by Guid below for FindPlacement and the
            // plugin-level checks.
            SecurityNamespaceInfo[] namespaceInfos = securityProxy.QuerySecurityNamespaces(string.Empty);
            var namespaceDict = new Dictionary<Guid, SecurityNamespaceInfo>();
            foreach (SecurityNamespaceInfo info in namespaceInfos)
            {
                // A namespace id that is not a Guid throws here, before the lock, so Initialize
                // exits with the node dictionary untouched. Duplicate ids keep the last info.
                namespaceDict[new Guid(info.NamespaceId)] = info;
            }

            // Holding the lock for the whole rebuild means the copy getters never see a
            // half-filled dictionary; GetDrarivelNodeInfos takes no lock.
            lock (_drarivelNodeInfos)
            {
                // Clearing first drops entries of plugins that are no longer returned by
                // PluginManager.
                _drarivelNodeInfos.Clear();

                var pluginDefinitions = PluginManager.GetPluginDefinitions();
                foreach (PluginDefinition plugin in pluginDefinitions)
                {
                    if (plugin.ItemNodes != null)
                    {
                        foreach (ItemNode itemNode in plugin.ItemNodes)
                        {
                            // A top-level node starts hidden only if its own PlacementHint is
                            // Hidden; BuildNodeInfo passes the flag down, so every descendant of a
                            // hidden node is hidden too.
                            BuildNodeInfo(namespaceInfos, plugin, itemNode, securityProxy, namespaceDict, itemNode.PlacementHint == PlacementHint.Hidden);
                        }
                    }

                    // Plugins without actions get no node info and no namespace check of their
                    // own; their item nodes were still processed above.
                    if (plugin.SecurityActions != null && plugin.SecurityActions.Count != 0)
                    {
                        var pluginId = BuildNamespaceId(plugin.Id);
                        // Written after the item nodes, so if a node kind equals the plugin id,
                        // this plugin entry replaces the node entry.
                        _drarivelNodeInfos[pluginId] = new DrarivelNodeInfo
                        {
                            DisplayName = plugin.SharedNodeName ?? plugin.Name,
                            NamespaceId = pluginId,
                            Icon = Ensure16x16Bitmap(plugin.Icon),
                            ActionDisplayName = BuildActionDisplayName(plugin.SecurityActions),
                        };

                        // ActionDisplayName above uses the plugin's own action names, not the
                        // fixed names GetDisplayName sends to the server. A failure inside this
                        // call is logged there and the loop goes on.
                        CheckRegisteredSecurityApplicationObjects(plugin, securityProxy, namespaceDict);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a dictionary of action display names from a list of SecurityAction.
        /// </summary>
        private static Dictionary<string, string> BuildActionDisplayName(List<SecurityAction> actions)
        {
            // Duplicate action ids keep the last display name. A null list yields an empty
            // dictionary, which keeps DrarivelNodeInfo.ActionDisplayName non-null.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            if (actions != null)
            {
                foreach (VideoOS.Platform.Admin.SecurityAction action in actions)
                {
                    dict[action.ActionId] = action.DisplayName;
                }
            }
            return dict;
        }

        /// <summary>
        /// Check if security namespace definitions exists for plugin security actions. Create missing namespaces and update namespaces if new actions have been added
        /// Can be used to update registrations defined in SecurityActions. Must call Initialize() again to use updated registrations since the updated ones
        /// are not available in DRARIVELNodeInfos
        /// </summary>
        /// <param name="pluginDefinition"></param>
        /// <param name="securityProxy"></param>
        private static void CheckRegisteredSecurityApplicationObjects(PluginDefinition pluginDefinition, SecurityProxy securityProxy, Dictionary<Guid, SecurityNamespaceInfo> infos)
        {
            // Ids the plugin declares now, in declaration order; empty when SecurityActions is
            // null.
            string[] newActions = BuildActionList(pluginDefinition.SecurityActions);

            try
            {
                // A plugin's namespace id is its id as Guid.ToString text, the same form
                // BuildNamespaceId returns.
                string namespaceId = pluginDefinition.Id.ToString();
                SecurityNamespaceInfo namespaceInfo = null;
                bool anyDisplayNameUpdate = false;
                List<SecurityAction> currentActions = null;

                // When the namespace exists, its server actions, including defaults added on an
                // earlier run, become currentActions. Otherwise currentActions stays null and the
                // namespace is created below.
                if (infos.ContainsKey(pluginDefinition.Id))
                {
                    namespaceInfo = infos[pluginDefinition.Id];
                    currentActions = new List<SecurityAction>();
                    foreach (ActionDefinition register in namespaceInfo.Actions)
                    {
                        currentActions.Add(new SecurityAction(register.Name, register.DisplayName));
                    }

                    // A plugin rename, or a different result from GetNamespaceDisplayName, forces
                    // an update even when the actions match.
                    anyDisplayNameUpdate = namespaceInfo.DisplayName != GetNamespaceDisplayName(pluginDefinition);
                }

                // anyNew is true when any declared id is missing from currentActions. For a new
                // namespace it is always true, since this method only runs for plugins with at
                // least one action.
                Sort(currentActions, newActions, out var anyNew);   // needed to match arrays which may have different sort order
                // && binds tighter than ||, so this means: name changed, or (sets differ and
                // something is new). Example: the server holds GENERIC_READ, GENERIC_WRITE and
                // ADMIN_SECURITY while the plugin declares only GENERIC_READ; 3 vs 1 fails
                // ActionMatch, but anyNew is false, so nothing is sent. Declaring GENERIC_READ
                // plus X makes X new and triggers an update.
                if (anyDisplayNameUpdate || !ActionMatch(currentActions, newActions) && anyNew)
                {
                    // must be Initialize to pick up new actions

                    var handledActions = new HashSet<string>();
                    List<ActionDefinition> actions = new List<ActionDefinition>();
                    if (pluginDefinition.SecurityActions != null)
                    {
                        foreach (SecurityAction action in pluginDefinition.SecurityActions)
                        {
                            handledActions.Add(action.ActionId);

                            // Plugin-level actions are always registered invisible, unlike item
                            // node actions in BuildNodeInfo.
                            var visible = false;

                            // GetDisplayName lets fixed names override the plugin's own for the
                            // three special plugin ids.
                            actions.Add(
                                new ActionDefinition
                                {
                                    Name = action.ActionId,
                                    DisplayName = GetDisplayName(pluginDefinition.Id, action),
                                    NamespaceId = namespaceId,
                                    Visible = visible
                                }
                                );
                        }
                    }

                    // Each default is appended only when the plugin did not declare that id, so
                    // this step adds no duplicate ids.
                    if (!handledActions.Contains(Read))
                    {
                        actions.Add(
                            new ActionDefinition()
                            {
                                DisplayName = "Read",
                                Name = Read,
                                NamespaceId = namespaceId,
                                Visible = false
                            });
                    }

                    if (!handledActions.Contains(Edit))
                    {
                        actions.Add(
                            new ActionDefinition()
                            {
                                DisplayName = "Edit",
                                Name = Edit,
                                NamespaceId = namespaceId,
                                Visible = false
                            });
                    }

                    if (!handledActions.Contains(AdministrateSecurity))
                    {
                        actions.Add(
                            new ActionDefinition()
                            {
                                DisplayName = "Manage security",
                                Name = AdministrateSecurity,
                                NamespaceId = namespaceId,
                                Visible = false
                            });
                    }

                    // namespaceInfo is null only when the server had no namespace with the
                    // plugin's id.
                    if (namespaceInfo == null)
                    {
                        SecurityNamespaceInfo info = new SecurityNamespaceInfo
                        {
                            NamespaceId = namespaceId, // Guid.ToString()
                            DisplayName = GetNamespaceDisplayName(pluginDefinition),
                            Name = pluginDefinition.Name,
                            Separator = '/',
                            Structure = 1,
                            Actions = actions.ToArray(),
                        };
                        // Guid.Empty as parent puts plugin namespaces at top level; FindPlacement
                        // is not consulted for them.
                        securityProxy.CreateSecurityNamespace(info, Guid.Empty.ToString());
                        // Registers the namespace id as an object within its own namespace; done
                        // only on creation, not on update.
                        securityProxy.RegisterObject(namespaceId, namespaceId);
                    }
                    else
                    {
                        // Replaces the whole action list, so server actions that are neither
                        // declared nor defaults are dropped.
                        namespaceInfo.Actions = actions.ToArray();
                        securityProxy.UpdateSecurityNamespace(namespaceInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so Initialize carries on with the next
                // plugin.
                EnvironmentManager.Instance.Log(true, "DRARIVELAdminRights:CheckRegisteredSecurityApplicationObjects", ex.Message, ex);
            }
        }

        private static string GetNamespaceDisplayName(PluginDefinition pluginDefinition)
        {
            // Three plugin ids get fixed English names, and every other plugin uses its Name.
            // CheckRegisteredSecurityApplicationObjects compares this value with the server name,
            // so changing it triggers a namespace update on the next Initialize.
            if (PlatformPluginLoad.AccessControlPluginId.Equals(pluginDefinition.Id))
            {
                return "Access Control";
            }
            if (PlatformPluginLoad.EventServerId.Equals(pluginDefinition.Id))
            {
                return "Alarms";
            }
            if (PlatformPluginLoad.LPRPluginId.Equals(pluginDefinition.Id))
            {
                return "LPR";
            }

            return pluginDefinition.Name;
        }

        private static string GetDisplayName(Guid pluginId, SecurityAction action)
        {
            // Known action ids map to fixed names per plugin; unmatched ids and all other plugins
            // fall through to the action's own DisplayName. Example: GENERIC_READ becomes "Use
            // access control" for Access Control, "View" for the event server and "Read" for
            // ONVIFDefinitionId.
            if (PlatformPluginLoad.AccessControlPluginId.Equals(pluginId))
            {
                switch (action.ActionId)
                {
                    case Read:
                        return "Use access control";
                    case Edit:
                        return "Edit";
                    case AdministrateSecurity:
                        return "Manage security";
                    case AccessControlShowCardholderTabActionId:
                        return "View cardholders list";
                    case ReceiveAccessControlNotificationsActionId:
                        return "Receive notifications";
                    default:
                        break;
                }
            }
            else if (PlatformPluginLoad.EventServerId.Equals(pluginId))
            {
                switch (action.ActionId)
                {
                    case Read:
                        return "View";
                    case Edit:
                        return "Manage";
                    case AlarmDisableActionId:
                        return "Disable alarms";
                    // Matches "GENERIC_NOTIFY", which is also the value of AlarmNotifyActionId.
                    case ReceiveAccessControlNotificationsActionId:
                        return "Receive notifications";
                    case AdministrateSecurity:
                        return "Manage security";
                    default:
                        break;
                }
            }
            else if (ONVIFDefinitionId.Equals(pluginId))
            {
                switch (action.ActionId)
                {
                    case Edit:
                        return "Edit";
                    case Read:      // "GENERIC_READ"
                        return "Read";
                    case AdministrateSecurity:
                        return "Manage security";
                    default:
                        break;
                }
            }
            return action.DisplayName;
        }

        private static bool ActionMatch(List<SecurityAction> current, string[] newActions)
        {
            // A null list means no namespace exists yet, so it never matches.
            if (current == null)
            {
                return false;
            }

            // Sizes must be equal and every current id must appear in newActions; order is
            // ignored.
            if (current.Count != newActions.Length)
            {
                return false;
            }

            foreach (var sa in current)
            {
                if (Array.IndexOf(newActions, sa.ActionId) < 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The result lists current ids in their order, then new ids in declared order. Example:
        /// current [A, B] with actions [B, C] gives [A, B, C] and anyNew true; null current with
        /// [A] gives [A] and anyNew true.
        /// </summary>
        private static string[] Sort(List<SecurityAction> current, string[] actions, out bool anyNew)
        {
            var handledActions = new List<string>();
            anyNew = false;
            // add the current order
            if (current != null)
            {
                for (int i = 0; i < current.Count; i++)
                {
                    handledActions.Add(current[i].ActionId);
                }
            }

            // add actions not registered before
            foreach (var action in actions)
            {
                if (!handledActions.Contains(action))
                {
                    handledActions.Add(action);
                    anyNew = true;
                }
            }

            return handledActions.ToArray();
        }

        /// <summary>
        /// Null yields an empty array, which both Sort and ActionMatch accept.
        /// </summary>
        private static string[] BuildActionList(List<SecurityAction> securityActions)
        {
            var actions = new List<string>();
            if (securityActions != null)
            {
                for (int i = 0; i < securityActions.Count; i++)
                {
                    actions.Add(securityActions[i].ActionId);
                }
            }

            return actions.ToArray();
        }

        private static void BuildNodeInfo(SecurityNamespaceInfo[] namespaces, PluginDefinition plugin, ItemNode itemNode, SecurityProxy securityProxy, Dictionary<Guid, SecurityNamespaceInfo> infos, bool hidden)
        {
            try
            {
                // Returning here also skips the node's children, because the recursion sits after
                // the try block and the method exits now.
                if (NodeShareDictionary.ContainsKey(itemNode.ItemKind))
                {
                    return;
                }

                string itemNodeNameSpaceId = BuildNamespaceId(itemNode.ItemKind);
                // NameMultiple serves as both the node info name and the namespace display name,
                // and a change in it triggers an update below.
                string displayName = itemNode.NameMultiple;

                // Skip hidden "Overview/<name>", "Views/<name>", "<alarm>"
                if (!hidden)
                {
                    // Hidden nodes get no entry, so they have no resources or icons, but their
                    // namespace is still created or updated below when they declare actions.
                    _drarivelNodeInfos[itemNodeNameSpaceId] = new DrarivelNodeInfo
                    {
                        DisplayName = displayName,
                        NamespaceId = itemNodeNameSpaceId,
                        Icon = Ensure16x16Bitmap(itemNode.Icon),
                        ActionDisplayName = BuildActionDisplayName(itemNode.SecurityActions),
                    };
                }

                if (itemNode.SecurityActions != null && itemNode.SecurityActions.Count != 0)
                {
                    // Matched case-insensitively against the array queried at the start of
                    // Initialize, so a server id in upper case still matches the lowercase Guid
                    // text.
                    SecurityNamespaceInfo info = namespaces.FirstOrDefault(f => f.NamespaceId.Equals(itemNodeNameSpaceId, StringComparison.OrdinalIgnoreCase));

                    var handledActions = new HashSet<string>();
                    var actions = new List<ActionDefinition>();
                    if (itemNode.SecurityActions != null)
                    {
                        foreach (SecurityAction action in itemNode.SecurityActions)
                        {
                            handledActions.Add(action.ActionId);
                            // Declared node actions are visible except ADMIN_SECURITY; the
                            // defaults appended below are always invisible.
                            bool visible = (action.ActionId != AdministrateSecurity);
                            actions.Add(
                                new ActionDefinition
                                {
                                    Name = action.ActionId,
                                    DisplayName = action.DisplayName,
                                    NamespaceId = itemNodeNameSpaceId,
                                    Visible = visible
                                }
                                );
                        }
                    }

                    // Same three defaults as for plugin namespaces, each added only when not
                    // declared.
                    if (!handledActions.Contains(Read))
                    {
                        actions.Add(
                            new ActionDefinition()
                            {
                                DisplayName = "Read",
                                Name = Read,
                                NamespaceId = itemNodeNameSpaceId,
                                Visible = false
                            });
                    }

                    if (!handledActions.Contains(Edit))
                    {
                        actions.Add(
                            new ActionDefinition()
                            {
                                DisplayName = "Edit",
                                Name = Edit,
                                NamespaceId = itemNodeNameSpaceId,
                                Visible = false
                            });
                    }

                    if (!handledActions.Contains(AdministrateSecurity))
                    {
                        actions.Add(
                            new ActionDefinition()
                            {
                                DisplayName = "Manage security",
                                Name = AdministrateSecurity,
                                NamespaceId = itemNodeNameSpaceId,
                                Visible = false
                            });
                    }

                    // A missing namespace is created under the parent FindPlacement picks, or at
                    // top level when it returns Guid.Empty.
                    if (info == null)
                    {
                        SecurityNamespaceInfo naInfo = new SecurityNamespaceInfo()
                        {
                            NamespaceId = itemNodeNameSpaceId, // Guid.ToString()
                            DisplayName = displayName,
                            Name = plugin.Name + "-" + itemNode.NameMultiple,
                            Separator = '/',
                            Structure = 1,
                            Actions = actions.ToArray(),
                        };

                        securityProxy.CreateSecurityNamespace(naInfo, FindPlacement(itemNodeNameSpaceId, infos));
                    }
                    else if (info.DisplayName != displayName || info.Actions.Length != actions.Count)
                    {
                        // Only a changed display name or a changed action count reaches here; a
                        // renamed or swapped action with the same count leaves the server
                        // untouched.
                        info.DisplayName = displayName;
                        info.Actions = actions.ToArray();
                        securityProxy.UpdateSecurityNamespace(info);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed with a fixed message; the children are still processed
                // below, since the recursion is outside the try.
                EnvironmentManager.Instance.Log(true, "DRARIVELAdminRights", "Must logon as administrator one time", ex);
            }

            if (itemNode.ItemNodes != null)
            {
                foreach (ItemNode childNode in itemNode.ItemNodes)
                {
                    // A child is hidden if it or any ancestor is hidden.
                    var child = hidden || childNode.PlacementHint == PlacementHint.Hidden;
                    BuildNodeInfo(namespaces, plugin, childNode, securityProxy, infos, child);
                }
            }
        }

        /// <summary>
        /// Uninitializes the DRARIVEL Admin Rights service. Must be called from the UI thread which sets up STS communication.
        /// </summary>
        public static void Deinitialize()
        {
            // Same lock as Initialize. Afterwards the resource and icon getters return empty
            // dictionaries until Initialize runs again.
            lock (_drarivelNodeInfos)
            {
                _drarivelNodeInfos.Clear();
            }
        }

        /// <summary>
        /// Gets the dictionary of DrarivelNodeInfos - must not be called until Initialize has returned
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, DrarivelNodeInfo> GetDrarivelNodeInfos()
        {
            // Returns the live dictionary without locking or copying; a later Initialize or
            // Deinitialize clears and refills this same instance.
            return _drarivelNodeInfos;
        }

        /// <summary>
        /// Gets the dictionary mapping namespace ids and namespace id + action id to display names
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetDrarivelResources()
        {
            // Copied under the lock, so the caller's dictionary is unaffected by later rebuilds.
            Dictionary<string, string> dic = new Dictionary<string, string>();

            lock (_drarivelNodeInfos)
            {
                foreach (DrarivelNodeInfo info in _drarivelNodeInfos.Values)
                {
                    dic[info.NamespaceId] = info.DisplayName;

                    foreach (string key in info.ActionDisplayName.Keys)        // hash of 'Actions'
                    {
                        // Action keys are the namespace id with the action id appended and no
                        // separator, for example "<guid>GENERIC_READ".
                        dic[info.NamespaceId + key] = info.ActionDisplayName[key];
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// Gets the dictionary mapping resource value keys to PRIBEZO object icons 
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, Image> GetDrarivelIcons()
        {
            Dictionary<string, Image> dic = new Dictionary<string, Image>();

            lock (_drarivelNodeInfos)
            {
                foreach (DrarivelNodeInfo info in _drarivelNodeInfos.Values)
                {
                    // Every entry has an icon, since Ensure16x16Bitmap never returns null.
                    dic[info.NamespaceId] = info.Icon;
                }
            }

            return dic;
        }

        /// <summary>
        /// Gets whether/not current user is allowed to view the specified itemNode belonging to the specified platform definition
        /// </summary>
        /// <param name="pluginDefinition"></param>
        /// <param name="itemNode"></param>
        /// <returns></returns>
        public static bool IsViewAllowed(VideoOS.Platform.PluginDefinition pluginDefinition, VideoOS.Platform.Admin.ItemNode itemNode)
        {
            // Both the plugin check and the node check must pass; either one failing denies
            // access.
            if (!IsAllowed(pluginDefinition, Read))
            {
                return false;
            }

            return IsAllowed(itemNode, Read);
        }

        /// <summary>
        /// Gets whether/not current user is allowed to delete the specified itemNode belonging to the specified platform definition
        /// </summary>
        /// <param name="pluginDefinition"></param>
        /// <param name="itemNode"></param>
        /// <returns></returns>
        public static bool IsDeleteAllowed(VideoOS.Platform.PluginDefinition pluginDefinition, VideoOS.Platform.Admin.ItemNode itemNode)
        {
            // Delete, edit and create all check the same GENERIC_WRITE action, so for the same
            // arguments they always give the same answer.
            if (!IsAllowed(pluginDefinition, Edit))
            {
                return false;
            }

            return IsAllowed(itemNode, Edit);
        }

        /// <summary>
        /// Gets whether/not current user is allowed to edit the specified itemNode belonging to the specified platform definition
        /// </summary>
        /// <param name="pluginDefinition"></param>
        /// <param name="itemNode"></param>
        /// <returns></returns>
        public static bool IsEditAllowed(VideoOS.Platform.PluginDefinition pluginDefinition, VideoOS.Platform.Admin.ItemNode itemNode)
        {
            if (!IsAllowed(pluginDefinition, Edit))
            {
                return false;
            }

            return IsAllowed(itemNode, Edit);
        }

        /// <summary>
        /// Gets whether/not current user is allowed to create the specified itemNode belonging to the specified platform definition
        /// </summary>
        /// <param name="pluginDefinition"></param>
        /// <param name="itemNode"></param>
        /// <returns></returns>
        public static bool IsCreateAllowed(VideoOS.Platform.PluginDefinition pluginDefinition, VideoOS.Platform.Admin.ItemNode itemNode)
        {
            if (!IsAllowed(pluginDefinition, Edit))
            {
                return false;
            }

            return IsAllowed(itemNode, Edit);
        }

        private static bool IsAllowed(VideoOS.Platform.Admin.ItemNode itemNode, string actionId)
        {
            // Without an application object no permission can be asked, so access is denied.
            if (StaticApp.App == null)
            {
                return false;
            }

            ItemNode root = itemNode;
            // Climbs ParentKind links to the top node. If itemNode is null, or any parent kind is
            // unknown to PluginManager, root becomes null and access is denied.
            while (root != null && root.ParentKind != Guid.Empty)
            {
                root = PluginManager.GetItemNode(root.ParentKind);
            }
            if (root == null)
            {
                return false;
            }

            // A root outside _internalKinds that declares no security actions is open to everyone;
            // internal kinds are always asked of the server.
            if (!_internalKinds.Contains(root.ItemKind))
            {
                if (root.SecurityActions == null || root.SecurityActions.Count == 0)
                {
                    return true;
                }
            }

            Guid nameSpaceId;
            // Shared kinds are checked in the namespace they share, for example AlarmsDataId in
            // AlarmsNsId.
            if (NodeShareDictionary.ContainsKey(root.ItemKind))
            {
                nameSpaceId = NodeShareDictionary[root.ItemKind];
            }
            else
            {
                nameSpaceId = root.ItemKind;
            }

            // Permission is asked at path "/" of the namespace, matching the '/' separator set
            // when namespaces are created.
            return StaticApp.App.HasPermission(BuildNamespaceId(nameSpaceId), actionId, "/");
        }

        private static bool IsAllowed(VideoOS.Platform.PluginDefinition pluginDefinition, string actionId)
        {
            if (StaticApp.App == null)
            {
                return false;
            }

            // A null plugin counts as allowed. XPCODifferentiatedAdministrationRights passes null,
            // so for it only the node check decides.
            if (pluginDefinition == null)
            {
                return true;
            }

            // Plugins that declare no actions never get a namespace created, so there is nothing
            // to check and access is granted.
            if (pluginDefinition.SecurityActions == null || pluginDefinition.SecurityActions.Count == 0)
            {
                return true;
            }

            return StaticApp.App.HasPermission(BuildNamespaceId(pluginDefinition.Id), actionId, "/");
        }

        /// <summary>
        /// Kind and namespaceId are the same, so the namespace id is built from the kind Guid
        /// </summary>
        /// <param name="kind"></param>
        /// <returns></returns>
        private static string BuildNamespaceId(Guid kind)
        {
            // Guid.ToString gives the lowercase hyphenated form, the same text used for plugin
            // namespace ids.
            return kind.ToString();
        }

        private static Image Ensure16x16Bitmap(Image image)
        {
            if (image == null)
            {
                // A blank 16x16 bitmap replaces a missing icon, so callers never receive null.
                return new System.Drawing.Bitmap(16, 16);
            }
            // Only width is tested: a 16-wide image of any height is returned unchanged, and any
            // other width is scaled into a new 16x16 bitmap.
            if (image.Width != 16)
            {
                return new System.Drawing.Bitmap(image, 16, 16);
            }
            return image;
        }
    }

    /// <summary>
    /// DRARIVEL node information
    /// </summary>
    public class  DrarivelNodeInfo
    {
        /// <summary>
        /// Gets/sets namespace id
        /// </summary>
        public string NamespaceId { get; set; }

        /// <summary>
        /// Gets/sets display name
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets/sets icon
        /// </summary>
        public System.Drawing.Image Icon { get; set; }

        /// <summary>
        /// Maps action id to display name and is never null. GetDrarivelResources reads it without
        /// checking.
        /// </summary>
        internal Dictionary<string, string> ActionDisplayName;
    }
}
