using System.Windows.Media;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// A row of the permission control's action list: its Allow and Deny check boxes. A row is
    /// allowed or denied, not both; each change is recorded in the security cache.
    /// </summary>
    public class SecurityPermissionEntry : ViewModelBase
    {
        private readonly SecurityCache _securityCache;
        private bool _allowChecked;
        private bool _denyChecked;

        public SecurityPermissionEntry(SecurityCache securityCache, string namespaceId, string actionId, bool allowChecked, bool denyChecked)
        {
            _securityCache = securityCache;
            NamespaceId = namespaceId;
            ActionId = actionId;
            _allowChecked = allowChecked;
            _denyChecked = denyChecked;
        }

        public string NamespaceId { get; }

        public string ActionId { get; }

        public string Name { get; set; }

        public bool AllowChecked
        {
            get { return _allowChecked; }
            set { SetState(value, value ? false : _denyChecked); }
        }

        public bool DenyChecked
        {
            get { return _denyChecked; }
            set { SetState(value ? false : _allowChecked, value); }
        }

        private void SetState(bool allowChecked, bool denyChecked)
        {
            if (allowChecked == _allowChecked && denyChecked == _denyChecked)
                return;
            _allowChecked = allowChecked;
            _denyChecked = denyChecked;
            _securityCache.SetChangedElement(NamespaceId, ActionId, allowChecked ? true : denyChecked ? false : (bool?)null);
            OnPropertyChanged(nameof(AllowChecked));
            OnPropertyChanged(nameof(DenyChecked));
        }
    }

    /// <summary>
    /// A row of the permission control's namespace list: the namespace, its name and icon.
    /// </summary>
    public class SecurityNamespaceEntry
    {
        public SecurityNamespaceInfo NamespaceInfo { get; set; }

        public string Name { get; set; }

        public ImageSource Icon { get; set; }
    }
}
