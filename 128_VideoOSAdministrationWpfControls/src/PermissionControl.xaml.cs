/*
 * A WPF control for viewing and editing security permissions. Its left list shows security
 * namespaces with icons, and its right list shows the selected namespace's actions, each with
 * Allow and Deny checkboxes. Initialize must run first, because it stores the cache that Refresh
 * and LoadPermissions read. Choosing a namespace raises NamespaceChanged, which a handler can
 * cancel; otherwise LoadPermissions fills the action rows. LoadPermissions adds a synthetic
 * FULL_CONTROL row whose state comes from IsFullControlAllowed. The checkbox handlers keep that
 * row and the ordinary rows in step, and _disableEvents silences them while they set rows in code.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Drawing;
using System.Globalization;
using VideoOS.Management.VmoClient.Proxy;
using Image = System.Drawing.Image;
using ListBox = System.Windows.Controls.ListBox;

namespace VideoOS.Administration.WpfControls
{
    /// <summary>
    /// Describes the permissions for a given namespace, i.e. FULL CONTROL, and other specfic permissions like add device, remove device.
    /// </summary>
    public partial class PermissionControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// When the user chooses another security namespace to view/change permissions on.
        /// </summary>
        public event CancelEventHandler NamespaceChanged;

        /// <summary>
        /// Constructor of PermissionControl.
        /// </summary>
        public PermissionControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assigned only by Initialize. Refresh and LoadPermissions dereference it, so calling them
        /// before Initialize throws NullReferenceException.
        /// </summary>
        private SecurityCache _securityCache;
        /// <summary>
        /// Action id of the synthetic row that LoadPermissions prepends, and also the resource key
        /// for that row's localized display name.
        /// </summary>
        private const string ActionFullControl = "FULL_CONTROL";
        /// <summary>
        /// Re-entrancy guard for OnSelectNamespace. Putting back the previous item after a cancel
        /// raises SelectionChanged again, and this flag makes that nested call return at once.
        /// </summary>
        private bool _isSelectingNamespace;
        /// <summary>
        /// Stays Guid.Empty until the user selects a namespace. A later Initialize call uses it to
        /// restore the selection, and Refresh uses it to find the namespace to reload.
        /// </summary>
        private Guid _namespaceSelected = Guid.Empty;
        /// <summary>
        /// While true, the four checkbox handlers return immediately. Code sets it around loops
        /// that change AllowChecked/DenyChecked, so that any Checked/Unchecked events those changes
        /// raise do not start another round of syncing.
        /// </summary>
        private bool _disableEvents;

        /// <summary>
        /// Initializes the permission control.
        /// </summary>
        /// <param name="securityCache">The security cache.</param>
        /// <param name="imageList">The image list.</param>
        /// <param name="drarivelIcons">The drarivel icons.</param>
        public void Initialize(SecurityCache securityCache, ImageList imageList, Dictionary<string, Image> drarivelIcons)
        {
            if (securityCache == null)
                throw new ArgumentNullException("securityCache");

            if (imageList == null)
                throw new ArgumentNullException("imageList");

            if (drarivelIcons == null)
                throw new ArgumentNullException("drarivelIcons");

            _securityCache = securityCache;
            List<SecurityNamespaceEntry> namespaceList = new List<SecurityNamespaceEntry>();
            // Namespaces with no actions, or with no icon from either source, are skipped, so the
            // list can be shorter than what GetNamespaces returns.
            foreach (SecurityNamespaceInfo securityNamespaces in _securityCache.GetNamespaces())
            {
                //if there is no actions do not add in the Security Namespace list
                if (securityNamespaces.Actions.Count() == 0)
                    continue;

                // Remove the GENERIC_READ action from these namespaces
                if (securityNamespaces.Name.Equals("RecordingServer", StringComparison.OrdinalIgnoreCase)
                    || securityNamespaces.Name.Equals("Hardware", StringComparison.OrdinalIgnoreCase)
                    || securityNamespaces.Name.Equals("LogServer", StringComparison.OrdinalIgnoreCase)
                    || securityNamespaces.Name.Equals("SaveSearch", StringComparison.OrdinalIgnoreCase))
                {
                    // The GENERIC_READ filter is case-sensitive and writes back to the namespace
                    // object's Actions. EvaluateFullControlState later loops over these Actions,
                    // so a removed action plays no part in the full-control state.
                    securityNamespaces.Actions = securityNamespaces.Actions.Where(f => !f.Name.Equals("GENERIC_READ")).ToArray();
                }

                SecurityNamespaceEntry entry = new SecurityNamespaceEntry();
                entry.NamespaceInfo = securityNamespaces;
                entry.Name = securityNamespaces.DisplayName;
                // Icons from drarivelIcons, keyed by NamespaceId, take precedence. The image list,
                // looked up by namespace name, is used only as a fallback.
                if (drarivelIcons.ContainsKey(securityNamespaces.NamespaceId))
                {
                    entry.Icon = ToWpfImage(drarivelIcons[securityNamespaces.NamespaceId]);
                    namespaceList.Add(entry);
                }
                else
                {
                    int index = GetImageIndex(securityNamespaces.Name);
                    if (index >= 0)
                    {
                        entry.Icon = ToWpfImage(imageList.Images[index]);
                        namespaceList.Add(entry);
                    }
                }
            }
            lstNamespaces.ItemsSource = namespaceList;
            // On the first call nothing has been chosen, so the first entry is selected. Setting
            // SelectedIndex goes through OnSelectNamespace, and a NamespaceChanged handler can
            // cancel it.
            if (_namespaceSelected == Guid.Empty)
                lstNamespaces.SelectedIndex = 0;
            else
            {
                // Linear search for the previously chosen namespace. Guid.ToString() gives
                // lower-case hyphenated digits, so the comparison ignores case. If nothing
                // matches, cnt ends equal to namespaceList.Count.
                int cnt = 0;
                foreach (SecurityNamespaceEntry ent in namespaceList)
                {
                    if (ent.NamespaceInfo.NamespaceId.Equals(_namespaceSelected.ToString(), StringComparison.OrdinalIgnoreCase))
                        break;
                    ++cnt;
                }
                lstNamespaces.SelectedIndex = cnt;
            }
        }
        
        private static int GetImageIndex(string namespaceName)
        {
            // The switch is case-sensitive. Unknown names return -1, which excludes the namespace
            // from the list. The indexes are the admin client's image list's (IconDefinition), as
            // its trees show these objects (management server: Computer; log server: the registered
            // servers' Servers; saved searches: the search icon, MetadataSearch).
            switch (namespaceName)
            {
                case "ManagementServer": return (int)IconDefinition.Computer;
                case "RecordingServer": return (int)IconDefinition.Recorder;
                case "FailoverServer": return (int)IconDefinition.FailoverServer;
                case "Hardware": return (int)IconDefinition.Hardware;
                case "Camera": return (int)IconDefinition.Camera;
                case "Microphone": return (int)IconDefinition.Microphone;
                case "Speaker": return (int)IconDefinition.Speaker;
                case "Metadata": return (int)IconDefinition.Metadata;
                case "Input": return (int)IconDefinition.Input;
                case "Output": return (int)IconDefinition.Output;
                case "SmartWall": return (int)IconDefinition.VideoWall;
                case "Matrix": return (int)IconDefinition.MatrixVisible;
                case "ViewGroup": return (int)IconDefinition.ViewGroupVisible;
                case "UserDefinedEvent": return (int)IconDefinition.Event;
                case "Rule": return (int)IconDefinition.Rule;
                case "Site": return (int)IconDefinition.Sites;
                case "SystemMonitor": return (int)IconDefinition.SystemDashboard;
                case "LogServer": return (int)IconDefinition.Servers;
                case "SaveSearch": return (int)IconDefinition.MetadataSearch;
                case "MetadataSearch": return (int)IconDefinition.MetadataSearch;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Converts a System.Drawing image into a WPF BitmapImage by saving it as PNG to memory and
        /// decoding that stream. PNG keeps the icon's transparency.
        /// </summary>
        private static BitmapImage ToWpfImage(Image image)
        {
            if (image == null)
                throw new ArgumentNullException("image");

            MemoryStream memoryStream = null;
            try
            {
                memoryStream = new MemoryStream();
                image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Png);
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad decodes the whole image during EndInit, so the bitmap does not need to
                // read the stream afterwards.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memoryStream;
                bitmapImage.EndInit();

                return bitmapImage;
            }
            catch
            {
                // If the conversion fails, the stream is released and the original exception is
                // rethrown unchanged.
                memoryStream.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Refreshes the permission control.
        /// </summary>
        public void Refresh()
        {
            // Reuses the collection already bound to lstActions. LoadPermissions finds existing
            // rows by namespace and action id and updates them in place instead of adding new
            // ones.
            ObservableCollection<SecurityPermissionEntry> permissionList = lstActions.ItemsSource as ObservableCollection<SecurityPermissionEntry>;
            // new Guid throws FormatException for a NamespaceId that is not a GUID. When no
            // namespace matches, or nothing has been loaded yet, Refresh does nothing.
            SecurityNamespaceInfo securityNamespace = _securityCache.GetNamespaces(true).FirstOrDefault(ns => new Guid(ns.NamespaceId) == _namespaceSelected);
            if (permissionList != null && securityNamespace != null)
            {
                LoadPermissions(securityNamespace, permissionList);
            }
        }

        private void OnSelectNamespace(object sender, SelectionChangedEventArgs e)
        {
            if (_isSelectingNamespace)
                return;
            try
            {
                _isSelectingNamespace = true;
                CancelEventArgs cancelEventArgs = new CancelEventArgs();
                // Subscribers can set Cancel to veto the change of namespace.
                NamespaceChanged?.Invoke(this, cancelEventArgs);

                if (cancelEventArgs.Cancel)
                {
                    // Puts back the item that was selected before, or clears the selection if
                    // there was none. The resulting SelectionChanged returns early because
                    // _isSelectingNamespace is still true.
                    if (e.RemovedItems.Count > 0)
                        lstNamespaces.SelectedItem = e.RemovedItems[0];
                    else
                        lstNamespaces.SelectedItem = null;
                    return;
                }

                SecurityNamespaceInfo selectedItem = null;
                if ((e.Source as ListBox).SelectedItems.Count > 0)
                {
                    actionHeader.Visibility = Visibility.Visible;
                    selectedItem = ((e.Source as ListBox).SelectedItems[0] as SecurityNamespaceEntry).NamespaceInfo;
                    _namespaceSelected = new Guid(selectedItem.NamespaceId);
                    // Each selection gets a new collection, so no row for the namespace shown
                    // before is reused. Every action becomes a new SecurityPermissionEntry.
                    ObservableCollection<SecurityPermissionEntry> permissionList = new ObservableCollection<SecurityPermissionEntry>();
                    LoadPermissions(selectedItem, permissionList);
                    lstActions.ItemsSource = permissionList;
                }
                else
                {
                    // With nothing selected, the action header is hidden and the action list is
                    // unbound.
                    actionHeader.Visibility = Visibility.Hidden;
                    lstActions.ItemsSource = null;
                }
            }
            finally
            {
                _isSelectingNamespace = false;
            }
        }

        private void LoadPermissions(SecurityNamespaceInfo namespaceInfo, ObservableCollection<SecurityPermissionEntry> permissionList)
        {
            // Two inputs: the current permissions for this namespace, and the changed elements
            // held in the cache. Together they feed the FULL_CONTROL state and the seeding of new
            // rows.
            var permissions = _securityCache.GetOverallSecurityPermissions(namespaceInfo.NamespaceId);
            var cachedPermissions = _securityCache.GetChangedElements();

            var fullControlState = IsFullControlAllowed(permissions, cachedPermissions, namespaceInfo);

            SecurityPermissionCacheElement fullControl = new SecurityPermissionCacheElement(namespaceInfo.NamespaceId, ActionFullControl,
                                                                                            fullControlState,
                                                                                            Permission.PermissionControlResources.ResourceManager.GetString(ActionFullControl, CultureInfo.CurrentUICulture));

            var tempList = new List<SecurityPermissionCacheElement>();

            // FULL_CONTROL goes first in tempList, so it is the first row of a newly built list.
            // CheckAndUpdateFullControl depends on that order.
            if (permissions.Count() > 1) //Only show full control if the namespace has more than 1 permission available. 
                tempList.Add(fullControl);

            tempList.AddRange(permissions);

            permissions = tempList.ToArray();

            foreach (var perm in permissions)
            {
                // For a newly built list this always finds nothing. On Refresh it finds the row to
                // update, with namespace and action ids compared case-insensitively.
                SecurityPermissionEntry permission =
                    permissionList.Where(ns => string.Equals(ns.NamespaceId, perm.NamespaceId, StringComparison.OrdinalIgnoreCase))
                                  .Where(ns => string.Equals(ns.ActionId, perm.ActionId, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                if (permission != null)
                {
                    permission.AllowChecked = perm.IsAllowed;
                    permission.DenyChecked = perm.IsDenied;
                }
                else
                {
                    //Find the element with the same namespaceId and actionId if any
                    SecurityPermissionCacheElement changedElement =
                        cachedPermissions.Where(ns => string.Equals(ns.NamespaceId, perm.NamespaceId, StringComparison.OrdinalIgnoreCase))
                                         .Where(ns => string.Equals(ns.ActionId, perm.ActionId, StringComparison.OrdinalIgnoreCase))
                                         .FirstOrDefault();

                    // A new row starts with the values from the evaluated permissions. A changed
                    // element recorded in the cache for the same namespace and action then
                    // overrides them, so pending edits show up again when the namespace is
                    // selected again.
                    var newPermission = new SecurityPermissionEntry(_securityCache, namespaceInfo.NamespaceId, perm.ActionId, perm.IsAllowed, perm.IsDenied);
                    if (changedElement != null)
                    {
                        var allowed = changedElement.IsAllowed;
                        var denied = changedElement.IsDenied;

                        newPermission.AllowChecked = allowed;
                        newPermission.DenyChecked = denied;
                    }
                    newPermission.Name = perm.DisplayName;
                    permissionList.Add(newPermission);
                }
            }
        }

        /// <summary>
        /// Validates if we have editing or non editing full control in the permissions evaluation - obtained from the api.
        /// Also validates if we receive any information about the full control state in the cache.
        /// Validates if the permissions cache from the api for each action allows editing, otherwise we set the state as non editing.
        /// </summary>
        /// <param name="permissions">The permissions.</param>
        /// <param name="cachedPermissions">The cached permissions.</param>
        /// <param name="namespaceInfo">The namespace info.</param>
        /// <returns>Returns whether of not full control is allowed - null means we cannot edit the state of the check box.</returns>
        private static bool? IsFullControlAllowed(SecurityPermissionCacheElement[] permissions, SecurityPermissionCacheElement[] cachedPermissions, SecurityNamespaceInfo namespaceInfo)
        {
            // Namespace ids are compared with ==, which is case-sensitive, unlike the matching in
            // LoadPermissions.
            var cachedItemsFromNamespace = cachedPermissions.Where(x => x.NamespaceId == namespaceInfo.NamespaceId);
            // Each call asks whether every action meets its test, on the server or through a cache
            // override. Example with actions A and B: A is allowed on the server, B is not, and
            // the cache allows B. The Allow check is then true and the method returns true. If
            // both are denied instead, it returns false. A mix returns null.
            bool isFullControlAlowedEditable = EvaluateFullControlState(permissions, namespaceInfo, cachedItemsFromNamespace, p => p.IsAllowed == false);
            bool isFullControlDeniedEditable = EvaluateFullControlState(permissions, namespaceInfo, cachedItemsFromNamespace, p => p.IsDenied == false);

            if (isFullControlAlowedEditable == true)
                return true;
            if (isFullControlDeniedEditable == true)
                return false;

            return null;
        }

        private static bool EvaluateFullControlState(SecurityPermissionCacheElement[] permissions, SecurityNamespaceInfo namespaceInfo, IEnumerable<SecurityPermissionCacheElement> cachedItemsFromNamespace, Func<SecurityPermissionCacheElement, bool> stateEvaluator)
        {
            bool isAllAlloewd = true;
            foreach (var action in namespaceInfo.Actions)
            {
                // SingleOrDefault throws InvalidOperationException if two permissions share an
                // action id.
                var permission = permissions.SingleOrDefault(p => p.ActionId == action.Name);
                if (stateEvaluator(permission))
                {
                    // The cache is consulted only for actions that fail on the server side. A
                    // cached entry that passes rescues such an action; a missing or failing entry
                    // makes the result false and ends the loop.
                    var cachedAction = cachedItemsFromNamespace.SingleOrDefault(cp => cp.ActionId == permission.ActionId);
                    if (cachedAction == null || stateEvaluator(cachedAction))
                    {
                        isAllAlloewd = false;
                        break;
                    }
                }
            }

            return isAllAlloewd;
        }

        private void OnAllow_Checked(object sender, RoutedEventArgs e)
        {
            if (_disableEvents)
                return;

            // A click on the FULL_CONTROL Allow box first ticks Allow on every row.
            // CheckAndUpdateFullControl then ticks FULL_CONTROL Allow, and clears its Deny, once
            // no other row lacks Allow.
            if (GetSecurityPermissionEntry(sender).ActionId == ActionFullControl)
                FullControlChecked(true);

            CheckAndUpdateFullControl(true);
        }

        private void OnAllow_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_disableEvents)
                return;

            // Unticking FULL_CONTROL Allow clears Allow on every row. Unticking any row's Allow
            // clears FULL_CONTROL Allow, because a full grant no longer holds.
            if (GetSecurityPermissionEntry(sender).ActionId == ActionFullControl)
                FullControlUncheck(true);

            UncheckFullControl(true);
        }

        private void OnDeny_Checked(object sender, RoutedEventArgs e)
        {
            if (_disableEvents)
                return;

            // Same flow as OnAllow_Checked, applied to the Deny column.
            if (GetSecurityPermissionEntry(sender).ActionId == ActionFullControl)
                FullControlChecked(false);

            CheckAndUpdateFullControl(false);
        }
        private void OnDeny_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_disableEvents)
                return;

            // Same flow as OnAllow_Unchecked, applied to the Deny column.
            if (GetSecurityPermissionEntry(sender).ActionId == ActionFullControl)
                FullControlUncheck(false);

            UncheckFullControl(false);
        }

        private static SecurityPermissionEntry GetSecurityPermissionEntry(object sender)
        {
            // Relies on each row's checkbox having its SecurityPermissionEntry as DataContext.
            return (sender as FrameworkElement).DataContext as SecurityPermissionEntry;
        }

        /// <summary>
        /// Set everything to allow or deny
        /// </summary>
        /// <param name="allowedCheckBox">Allow Column checkbox</param>
        private void FullControlChecked(bool allowedCheckBox)
        {
            _disableEvents = true;
            // Only the chosen column changes. The FULL_CONTROL row is in ItemsSource too, so it is
            // set along with the others.
            foreach (SecurityPermissionEntry permissionItem in lstActions.ItemsSource)
            {
                if (allowedCheckBox)
                    permissionItem.AllowChecked = true;
                else
                    permissionItem.DenyChecked = true;
            }
            _disableEvents = false;
        }

        /// <summary>
        /// Uncheck everythingg - clear allow All / Clear Deny All
        /// </summary>
        /// <param name="allowedCheckBox">Allow Column Checkbox</param>
        private void FullControlUncheck(bool allowedCheckBox)
        {
            _disableEvents = true;
            foreach (SecurityPermissionEntry permissionItem in lstActions.ItemsSource)
            {
                if (allowedCheckBox)
                    permissionItem.AllowChecked = false;
                else
                    permissionItem.DenyChecked = false;
            }
            _disableEvents = false;
        }

        /// <summary>
        /// Not full control - Anaylze everythiing
        /// </summary>
        /// <param name="allowedCheckBox">Allow Column Checkbox</param>
        private void CheckAndUpdateFullControl(bool allowedCheckBox)
        {
            SecurityPermissionEntry fullControl = null;

            // Stays true only if every row other than FULL_CONTROL has the chosen column ticked.
            // The loop breaks at the first mismatch. Because FULL_CONTROL is the first row, it has
            // already been found by then.
            bool allMatched = true;
            //Find Full Control and Check if all items which is clicked are matched
            foreach (SecurityPermissionEntry permissionItem in lstActions.ItemsSource)
            {
                if (permissionItem.ActionId.Equals(ActionFullControl, StringComparison.OrdinalIgnoreCase))
                {
                    fullControl = permissionItem;
                }
                else
                {
                    if (allowedCheckBox)
                    {
                        if (!permissionItem.AllowChecked)
                        {
                            allMatched = false;
                            break;
                        }
                    }
                    else
                    {
                        if (!permissionItem.DenyChecked)
                        {
                            allMatched = false;
                            break;
                        }
                    }
                }
            }

            // fullControl is null when the namespace has one permission or none, so no row gets
            // synced. Example: three actions, two already allowed; ticking Allow on the third sets
            // FULL_CONTROL to Allow and clears its Deny.
            if (allMatched && fullControl != null)
            {
                //For FullControl Update to be same
                _disableEvents = true;
                if (allowedCheckBox)
                {
                    fullControl.AllowChecked = true;
                    fullControl.DenyChecked = false;
                }
                else
                {
                    fullControl.AllowChecked = false;
                    fullControl.DenyChecked = true;
                }
                _disableEvents = false;
            }
        }

        /// <summary>
        /// Uncheck Full Control if already checking 
        /// </summary>
        /// <param name="allowedCheckBox">Allow Column Checkbox</param>
        private void UncheckFullControl(bool allowedCheckBox)
        {
            SecurityPermissionEntry fullControl = null;
            //Find Full Control
            foreach (SecurityPermissionEntry permissionItem in lstActions.ItemsSource)
            {
                if (permissionItem.ActionId.Equals(ActionFullControl, StringComparison.OrdinalIgnoreCase))
                {
                    fullControl = permissionItem;
                    break;
                }
            }

            // No FULL_CONTROL row exists for namespaces with a single permission.
            if (fullControl == null)
                return;

            // Clears only the column that changed, so FULL_CONTROL's other column keeps its state.
            _disableEvents = true;
            if (allowedCheckBox)
                fullControl.AllowChecked = false;
            else
                fullControl.DenyChecked = false;
            _disableEvents = false;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Some how click on CheckBox does not get the Selected Chnaged / selected Item
            var parent = sender as DependencyObject;
            SecurityPermissionEntry permissionEntry = null;
            //find parent - List Box Item
            while (parent != null)
            {
                // Walks up the visual tree from the clicked checkbox to the ListBoxItem that holds
                // its SecurityPermissionEntry. If none is found, permissionEntry stays null and
                // the selection below is cleared.
                if (parent is ListBoxItem item && item.DataContext != null && item.DataContext is SecurityPermissionEntry)
                {
                    permissionEntry = item.DataContext as SecurityPermissionEntry;
                    break;
                }
                parent = VisualTreeHelper.GetParent(parent);
            }

            //Force change on Selection
            lstActions.SelectedItem = permissionEntry;
        }
    }
}
