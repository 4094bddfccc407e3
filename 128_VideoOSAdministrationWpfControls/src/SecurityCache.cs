using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// The overall security of one role: the management server's security namespaces, the role's
    /// allow/deny state of each namespace action (read once per namespace from the security
    /// service) and the changes made on screen, which Save writes back. A change raises
    /// PropertyChanged ("ChangedElements").
    /// </summary>
    public class SecurityCache : INotifyPropertyChanged
    {
        /// <summary>The object id the overall permissions are queried and set on.</summary>
        private const string OverallObjectId = "/";

        private readonly SecurityProxy _securityProxy;
        private readonly SecurityInfoResourceRepository _resources;
        private readonly Dictionary<string, AccessControlEntry[]> _entries = new Dictionary<string, AccessControlEntry[]>(StringComparer.OrdinalIgnoreCase);
        private readonly List<SecurityPermissionCacheElement> _changedElements = new List<SecurityPermissionCacheElement>();
        private SecurityNamespaceInfo[] _namespaces;
        private string _currentRoleId;

        public event PropertyChangedEventHandler PropertyChanged;

        public SecurityCache(SecurityProxy securityProxy, string roleId, Dictionary<string, string> drarivelResources)
        {
            _securityProxy = securityProxy ?? throw new ArgumentNullException(nameof(securityProxy));
            _resources = new SecurityInfoResourceRepository(drarivelResources);
            _currentRoleId = roleId;
        }

        /// <summary>
        /// The role whose permissions are read and saved. Another role drops the permissions read
        /// and the changes made for the previous one.
        /// </summary>
        public string CurrentRoleId
        {
            get { return _currentRoleId; }
            set
            {
                if (string.Equals(_currentRoleId, value, StringComparison.OrdinalIgnoreCase))
                    return;
                _currentRoleId = value;
                _entries.Clear();
                _changedElements.Clear();
            }
        }

        /// <summary>
        /// The security namespaces: read from the server, or, with cached, the ones read last time.
        /// </summary>
        public SecurityNamespaceInfo[] GetNamespaces(bool cached = false)
        {
            if (!cached || _namespaces == null)
                _namespaces = _securityProxy.QuerySecurityNamespaces(string.Empty) ?? new SecurityNamespaceInfo[0];
            return _namespaces;
        }

        /// <summary>
        /// The role's stored state of each action of the namespace (without the changes made on
        /// screen); empty for a namespace the server does not have.
        /// </summary>
        public SecurityPermissionCacheElement[] GetOverallSecurityPermissions(string namespaceId)
        {
            SecurityNamespaceInfo namespaceInfo = FindNamespace(namespaceId);
            if (namespaceInfo == null)
                return new SecurityPermissionCacheElement[0];

            AccessControlEntry[] entries = GetEntries(namespaceInfo.NamespaceId);
            return namespaceInfo.Actions.Select(action => new SecurityPermissionCacheElement(namespaceInfo.NamespaceId, action.Name,
                StateOf(entries, action.Name),
                _resources.LookupDrarivelActionDefinitionDisplayName(namespaceInfo.NamespaceId, action.Name, SecurityInfoResourceRepository.LookupActionDefinitionDisplayName(action))))
                .ToArray();
        }

        /// <summary>The changes made on screen and not saved yet.</summary>
        public SecurityPermissionCacheElement[] GetChangedElements()
        {
            return _changedElements.ToArray();
        }

        public void ResetChangedElements()
        {
            _changedElements.Clear();
        }

        /// <summary>
        /// Records the state set on screen for an action (true allowed, false denied, null neither).
        /// </summary>
        public void SetChangedElement(string namespaceId, string actionId, bool? state)
        {
            _changedElements.RemoveAll(e => string.Equals(e.NamespaceId, namespaceId, StringComparison.OrdinalIgnoreCase) &&
                                            string.Equals(e.ActionId, actionId, StringComparison.OrdinalIgnoreCase));
            _changedElements.Add(new SecurityPermissionCacheElement(namespaceId, actionId, state, null));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ChangedElements"));
        }

        /// <summary>
        /// Writes the changes of each namespace: the role's entries of a changed action are removed
        /// and the new allow or deny entry added. Changes of actions the namespace does not define
        /// (the permission list's full control row) are not written. No rule for warnings stands
        /// here: warnings is null.
        /// </summary>
        public bool Save(out WarningElement[] warnings)
        {
            warnings = null;
            foreach (var group in _changedElements.GroupBy(e => e.NamespaceId, StringComparer.OrdinalIgnoreCase))
            {
                SecurityNamespaceInfo namespaceInfo = FindNamespace(group.Key);
                if (namespaceInfo == null)
                    continue;

                AccessControlEntry[] entries = GetEntries(namespaceInfo.NamespaceId);
                var addEntries = new List<AccessControlEntry>();
                var removeEntries = new List<AccessControlEntry>();
                foreach (SecurityPermissionCacheElement element in group)
                {
                    if (!namespaceInfo.Actions.Any(a => string.Equals(a.Name, element.ActionId, StringComparison.OrdinalIgnoreCase)))
                        continue;
                    removeEntries.AddRange(entries.Where(e => string.Equals(e.ActionId, element.ActionId, StringComparison.OrdinalIgnoreCase)));
                    if (element.State.HasValue)
                        addEntries.Add(new AccessControlEntry { Sid = _currentRoleId, ActionId = element.ActionId, AccessDeny = !element.State.Value });
                }
                _securityProxy.AddRemovePermissions(namespaceInfo.NamespaceId, OverallObjectId, addEntries.ToArray(), removeEntries.ToArray());
                _entries.Remove(namespaceInfo.NamespaceId);
            }
            _changedElements.Clear();
            return true;
        }

        private SecurityNamespaceInfo FindNamespace(string namespaceId)
        {
            return GetNamespaces(true).FirstOrDefault(ns => string.Equals(ns.NamespaceId, namespaceId, StringComparison.OrdinalIgnoreCase));
        }

        private AccessControlEntry[] GetEntries(string namespaceId)
        {
            AccessControlEntry[] entries;
            if (!_entries.TryGetValue(namespaceId, out entries))
            {
                entries = (_securityProxy.QueryPermissions(namespaceId, OverallObjectId, _currentRoleId) ?? new AccessControlEntry[0])
                    .Where(e => string.Equals(e.Sid, _currentRoleId, StringComparison.OrdinalIgnoreCase)).ToArray();
                _entries[namespaceId] = entries;
            }
            return entries;
        }

        private static bool? StateOf(AccessControlEntry[] entries, string actionId)
        {
            var actionEntries = entries.Where(e => string.Equals(e.ActionId, actionId, StringComparison.OrdinalIgnoreCase)).ToList();
            if (actionEntries.Any(e => e.AccessDeny))
                return false;
            if (actionEntries.Count > 0)
                return true;
            return null;
        }
    }

    /// <summary>
    /// One action's state in a namespace: true allowed, false denied, null neither.
    /// </summary>
    public class SecurityPermissionCacheElement
    {
        public SecurityPermissionCacheElement(string namespaceId, string actionId, bool? state, string displayName)
        {
            NamespaceId = namespaceId;
            ActionId = actionId;
            State = state;
            DisplayName = displayName;
        }

        public string NamespaceId { get; }

        public string ActionId { get; }

        public bool? State { get; }

        public string DisplayName { get; }

        public bool IsAllowed => State == true;

        public bool IsDenied => State == false;
    }

    /// <summary>
    /// An action that a save warns about, under its namespace's and its own display name.
    /// </summary>
    public class WarningElement
    {
        public string NamespaceDisplayName { get; set; }

        public string ActionDisplayName { get; set; }
    }
}
