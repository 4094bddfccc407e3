#pragma warning disable

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Management.VmoClient;
using Environment = System.Environment;

namespace VideoOS.Administration.Controls
{

    public class SitesTree : TreeBase
    {
        private static readonly object locker = new object();
        private List<string> _markedInconsistentNodes;
        private bool _showStateIconAndToolTip;        
        private IContainer components;

        public IReadOnlyCollection<string> InconsistentSites => _markedInconsistentNodes;

        /// <summary>
        /// Keep data about the converted site tree
        /// </summary>
        /// <remarks>
        /// The key is the siteID
        /// The value is the graphical representation of the site</remarks>
        private Dictionary<string, SiteInfoBase> _treeCache = new Dictionary<string, SiteInfoBase>();

        /// <summary>
        /// Creates a new instance of SitesTree control.
        /// </summary>
        public SitesTree()
            : base(true, true)
        {
            // constructor for the GUI designer
        }

        /// <summary>
        /// For Management Client, load the SitesTree with the state icons and tooltip.
        /// </summary>
        /// <param name="homeSite">The home site</param>
        /// <param name="imageList">The image list</param>
        /// <param name="allowLabelEdit"> Boolean decides wherever the label field is editable or not </param>
        public bool LoadWithStateIconAndToolTip(ManagementServer homeSite, ImageList imageList, bool allowLabelEdit)
        {
            _showStateIconAndToolTip = true;
            return Load(homeSite, imageList, allowLabelEdit, false);
        }

        /// <summary>
        /// Loads the provided site tree.
        /// </summary>
        /// <param name="homeSite">The Home site.</param>
        /// <param name="imageList">The image list, if it is null icons will not be displayed.</param>
        /// <param name="allowLabelEdit"> Boolean decides wherever the label field is editable or not </param>
        /// <param name="showMasterSite">(optional) do we also want to show the Master/Federated site?</param>
        public bool Load(ManagementServer homeSite, ImageList imageList, bool allowLabelEdit, bool showMasterSite)
        {
            if (homeSite == null)
            {
                throw new ArgumentNullException(nameof(homeSite));
            }

            // BeginUpdate is paired with EndUpdate only on the successful path; each early return
            // false below leaves the tree in update mode with a partly built hierarchy.
            BeginUpdate();
            ClearNodes();
            // The image list is assigned before any node is created because SetIcon adds image
            // list indexes and bitmaps taken from it.
            ImageList = imageList;   // must be saved before adding nodes

            // The inconsistent-site list is recreated on every load, so InconsistentSites reflects
            // only the latest load and is null before the first one.
            _markedInconsistentNodes = new List<string>();

            // The home site stays Attached unless its parent reports WaitForRemoteAuthorize; every
            // other parent state still shows as Attached.
            var state = SiteTreeState.Attached;
            if (homeSite.MasterSite != null)
            {
                if (homeSite.MasterSite.ConnectionState == ConnectionState.WaitRemoteAuthorize)
                {
                    state = SiteTreeState.WaitRemoteAuthorize;
                }
            }

            SiteInfo masterSiteInfo = null;
            UltraTreeNode masterNode = null;
            string masterSiteId;
            UltraTreeNode homeSiteNode;
            string serviceInformation;
            string tooltip;

            if (showMasterSite && homeSite.MasterSite != null)
            {
                // Site ids are upper-cased with the invariant culture so node keys, cache keys and
                // later lookups agree regardless of the casing of the Guid text.
                masterSiteInfo = new SiteInfo(homeSite.MasterSite.Id.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture), homeSite.MasterSite.Name,
                    homeSite.MasterSite.Description,
                    DateTime.Now, homeSite.MasterSite.LastModified,
                    homeSite.MasterSite.Addresses, SiteTreeState.Attached,
                    homeSite.MasterSite, null, homeSite.MasterSite.ServerVersion, homeSite.MasterSite.ServiceAccount, homeSite.MasterSite.SynchronizationStatus, string.Empty)
                {
                    IsTopNode = true,
                    UserCanLogOnWithHomeSiteCredentials = true
                };
                // The parent site's service status is read from the home site's connection,
                // because the parent site is only reached through it.
                try
                {
                    masterSiteInfo.ManagementServerStatus = homeSite.GetServiceStatus();
                }
                // fail silently if all management server services are not running, this is an expected behavior see task DCAT-147
                catch (VmoException)
                {
                }

                masterNode = new UltraTreeNode
                {
                    Text =
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, Forms.SiteNodeName,
                            masterSiteInfo.Name, masterSiteInfo.ServerVersion.DisplayVersion),
                    Key = masterSiteInfo.Id,
                    Tag = masterSiteInfo,
                    Override =
                    {
                        LabelEdit =
                            allowLabelEdit
                                ? DefaultableBoolean.True
                                : DefaultableBoolean.False
                    }
                };
                SetIcon(masterNode, masterSiteInfo);

                tooltip = CreateHomesiteTooltip(masterSiteInfo);
                SetToolTip(masterSiteInfo, tooltip);

                // A key that is already in the tree makes the whole load fail with false, so a
                // site id must appear only once across the parent, home and child hierarchy.
                if (FindSiteNode(masterNode.Key) != null)
                {
                    return false;
                }

                // The parent site node is cached here although it is added to the tree only after
                // all children are attached.
                AddToTreeCache(masterSiteInfo);
            }

            // When the parent site is not shown, masterSiteId is null and the home site is
            // recorded with no parent id.
            masterSiteId = masterNode?.Key.ToUpper(System.Globalization.CultureInfo.InvariantCulture);

            serviceInformation = SitesInformationManager.GenerateSiteInfoText(homeSite.BasicOwnerInformation, false);
            // The masterSiteInfo variable is reused for the home site; from here on it no longer
            // refers to the parent site.
            masterSiteInfo = new SiteInfo(homeSite.Id.ToString().ToUpper(System.Globalization.CultureInfo.InvariantCulture), homeSite.Name, homeSite.Description,
                DateTime.Now, homeSite.LastModified,
                homeSite.Addresses, state, homeSite, masterSiteId,
                homeSite.ServerVersion, homeSite.ServiceAccount, homeSite.SynchronizationStatus, serviceInformation)
            {
                IsTopNode = (homeSite.MasterSite == null),
                UserCanLogOnWithHomeSiteCredentials = true
            };

            try
            {
                masterSiteInfo.ManagementServerStatus = homeSite.GetServiceStatus();
            }
            // fail silently if all management server services are not running, this is an expected behavior see task DCAT-147
            catch (VmoException)
            {
            }

            homeSiteNode = new UltraTreeNode
            {
                Text =
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, Forms.SiteNodeName,
                        masterSiteInfo.Name, masterSiteInfo.ServerVersion.DisplayVersion),
                Key = masterSiteInfo.Id,
                Tag = masterSiteInfo,
                Override =
                {
                    LabelEdit =
                        allowLabelEdit
                            ? DefaultableBoolean.True
                            : DefaultableBoolean.False
                }
            };
            SetIcon(homeSiteNode, masterSiteInfo);

            tooltip = CreateHomesiteTooltip(masterSiteInfo);
            SetToolTip(masterSiteInfo, tooltip);

            // The home node is checked against the tree, but nodes held by the unattached parent
            // node are not yet in it, so this lookup cannot see them.
            if (FindSiteNode(homeSiteNode.Key) != null)
            {
                return false;
            }

            AddToTreeCache(masterSiteInfo);

            // it there is an master site, hang this site under that:
            masterNode?.Nodes.Add(homeSiteNode);

            // hang the slave sites under the homesite
            foreach (var childSite in homeSite.ChildSites)
            {
                var id = childSite.Id.ToString().ToUpperInvariant();
                var sitesInfo = new SiteInfo(id, childSite.Name, childSite.Description,
                    childSite.LastConfirmedHandshake, childSite.LastModified, childSite.Addresses,
                    (SiteTreeState)childSite.ConnectionState, childSite, homeSite.Id.ToString().ToUpperInvariant(),
                    new ServerVersion(childSite.Version), childSite.ServiceAccount, childSite.SynchronizationStatus, string.Empty);

                var childNode = new UltraTreeNode
                {
                    Text =
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, Forms.SiteNodeName,
                            sitesInfo.Name, sitesInfo.ServerVersion.DisplayVersion),
                    Key = sitesInfo.Id,
                    Tag = sitesInfo
                };
                SetIcon(childNode, sitesInfo);

                if (FindSiteNode(childNode.Key) != null)
                {
                    return false;
                }

                homeSiteNode.Nodes.Add(childNode);

                // Child sites start with NoStatusAvailable, which the tooltip shows as a pending
                // status until a later update supplies the real one.
                sitesInfo.ManagementServerStatus = ManagementServiceStatus.PendingStatus;
                tooltip = CreateBasicTooltip(sitesInfo.ManagementServerStatus);
                SetToolTip(sitesInfo, tooltip);

                AddToTreeCache(sitesInfo);

                if (childSite.IsInconsistent)
                {
                    // this site is marked for inconsistency
                    _markedInconsistentNodes.Add(id);
                }

                // Any duplicate found deeper in the hierarchy aborts the whole load with false.
                if (!LoadRecursive(childNode, childSite))
                {
                    return false;
                }
            }

            // Only the top-most node is added to the tree, which brings its whole built subtree
            // along in one step.
            if (masterNode != null)
            {
                Nodes.Add(masterNode);

                masterNode.ExpandAll();
            }
            else
            {
                Nodes.Add(homeSiteNode);

                homeSiteNode.ExpandAll();
            }

            EndUpdate();
            return true;
        }

        /// <summary>
        /// Adds the children of a child site depth first; the parent id of each entry is the id of
        /// the site it hangs under.
        /// </summary>
        private bool LoadRecursive(UltraTreeNode parentNode, ChildSite parentSite)
        {
            if (parentSite == null)
            {
                throw new ArgumentNullException(nameof(parentSite));
            }

            foreach (var childSite in parentSite.ChildSites)
            {
                var siteID = childSite.Id.ToString().ToUpperInvariant();
                var sitesInfo = new SiteInfo(siteID, childSite.Name, childSite.Description,
                    childSite.LastConfirmedHandshake, childSite.LastModified, childSite.Addresses,
                    (SiteTreeState)childSite.ConnectionState, childSite, parentSite.Id.ToString().ToUpperInvariant(),
                    new ServerVersion(childSite.Version), childSite.ServiceAccount, childSite.SynchronizationStatus, string.Empty);

                var childNode = new UltraTreeNode
                {
                    Text =
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, Forms.SiteNodeName,
                            sitesInfo.Name, sitesInfo.ServerVersion.DisplayVersion),
                    Key = sitesInfo.Id,
                    Tag = sitesInfo
                };
                SetIcon(childNode, sitesInfo);

                if (FindSiteNode(childNode.Key) != null)
                {
                    return false;
                }

                parentNode.Nodes.Add(childNode);

                sitesInfo.ManagementServerStatus = ManagementServiceStatus.PendingStatus;
                var tooltip = CreateBasicTooltip(sitesInfo.ManagementServerStatus);
                SetToolTip(sitesInfo, tooltip);

                AddToTreeCache(sitesInfo);

                if (childSite.IsInconsistent)
                {
                    // this site is marked for inconsistency
                    _markedInconsistentNodes.Add(siteID);
                }

                if (!LoadRecursive(childNode, childSite))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds a slave site.
        /// </summary>
        /// <param name="parentSiteID">The parent site ID.</param>
        /// <param name="childSite">The child site.</param>
        /// <param name="pseudoAdd">if set to true this site will be shown with a PseudoAdd image.</param>
        public void AddSlaveSite(string parentSiteID, ChildSite childSite, bool pseudoAdd)
        {
            if (childSite == null)
            {
                throw new ArgumentNullException(nameof(childSite));
            }

            // An unknown parent id is ignored, so adding a site under a parent that is not shown
            // does nothing.
            var parentNode = FindSiteNode(parentSiteID);
            if (parentNode == null)
            {
                return;
            }

            var childID = childSite.Id.ToString().ToUpperInvariant();
            // A site already in the tree is not added again, which keeps node keys unique.
            var sitesInfo = FindSiteNode(childID);
            if (sitesInfo != null)
            {
                return;
            }

            // A pseudo-added site shows as attaching instead of with its reported connection
            // state.
            var state = SiteTreeState.PseudoAdded;
            if (!pseudoAdd)
            {
                state = (SiteTreeState)childSite.ConnectionState;
            }

            var siteInfo = new SiteInfo(childID, childSite.Name, childSite.Description,
                childSite.LastConfirmedHandshake, childSite.LastModified, childSite.Addresses,
                state, childSite, parentSiteID, new ServerVersion(childSite.Version), childSite.ServiceAccount, childSite.SynchronizationStatus, string.Empty);

            siteInfo.ManagementServerStatus = ManagementServiceStatus.PendingStatus;

            var childNode = new UltraTreeNode
            {
                Text =
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, Forms.SiteNodeName, siteInfo.Name,
                        siteInfo.ServerVersion.DisplayVersion),
                Key = siteInfo.Id,
                Tag = siteInfo
            };
            SetIcon(childNode, siteInfo);

            parentNode.Nodes.Add(childNode);
            var tooltip = CreateBasicTooltip(siteInfo.ManagementServerStatus);
            SetToolTip(siteInfo, tooltip);

            AddToTreeCache(siteInfo);

            // The parent is expanded so the newly added site is visible at once.
            parentNode.Expanded = true;
        }

        /// <summary>
        /// Caches the information about the site structure, so it can be removed from the server and shown as runtime state.
        /// </summary>
        private void AddToTreeCache(SiteInfoBase siteInfoBase)
        {
            // The cache stores a clone, so later edits to the node's SiteInfo reach the cache only
            // through UpdateTreeCache.
            lock (locker)
            {
                // An existing id is overwritten instead of added twice, which would throw from
                // Dictionary.Add.
                if (_treeCache.ContainsKey(siteInfoBase.Id))
                {
                    // if the siteID site is already in the cache, then we should update entry with the new values
                    UpdateTreeCache(siteInfoBase);
                    return;
                }

                _treeCache.Add(siteInfoBase.Id, SiteInfoBase.Clone(siteInfoBase));
            }
        }

        private void RemoveFromTreeCache(string siteId)
        {
            lock (locker)
            {
                _treeCache.Remove(siteId);
            }
        }

        private void UpdateTreeCache(SiteInfoBase siteInfoBase)
        {
            lock (locker)
            {
                _treeCache[siteInfoBase.Id] = SiteInfoBase.Clone(siteInfoBase);
            }
        }

        private void ClearTreeCache()
        {
            lock (locker)
            {
                _treeCache.Clear();
            }
        }

        /// <summary>
        /// Gets the site information.
        /// </summary>
        /// <param name="siteID">The site ID.</param>
        /// <returns>The site info</returns>
        public SiteInfo GetSiteInfoFromNode(string siteID)
        {
            // Returns null for a null or empty id, for an unknown id, or when the node's tag is
            // not a SiteInfo.
            UltraTreeNode node = null;
            SiteInfo siteInfo = null;

            if (!string.IsNullOrEmpty(siteID))
            {
                node = FindSiteNode(siteID);
                if (node != null)
                {
                    siteInfo = node.Tag as SiteInfo;
                }
            }

            return siteInfo;
        }

        /// <summary>
        /// Gets the sites tree.
        /// </summary>
        /// <param name="homeSiteNode">Note that the main node isn't necessarily the homesite node</param>
        public Dictionary<String, String> GetSitesTree(UltraTreeNode homeSiteNode)
        {
            if (homeSiteNode == null)
            {
                throw new ArgumentNullException(nameof(homeSiteNode));
            }

            // Maps every site id below the given node to its parent's id; the given node itself is
            // not an entry, and a repeated key would throw.
            var currentSiteIdList = new Dictionary<string, string>();

            foreach (var childSiteNode in homeSiteNode.Nodes)
            {
                currentSiteIdList.Add(childSiteNode.Key, childSiteNode.Parent.Key);
                GetSitesTreeRecursive(currentSiteIdList, childSiteNode);
            }

            return currentSiteIdList;
        }

        /// <summary>
        /// Recursively traverses the tree and get the site ids of all the child sites.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        private void GetSitesTreeRecursive(Dictionary<string, string> currentSiteIdList, UltraTreeNode parentNode)
        {
            foreach (var childNode in parentNode.Nodes)
            {
                currentSiteIdList.Add(childNode.Key, childNode.Parent.Key);
                GetSitesTreeRecursive(currentSiteIdList, childNode);
            }
        }

        /// <summary>
        /// Gets a site node based on the siteID
        /// </summary>
        /// <param name="Id">The key.</param>
        public UltraTreeNode FindSiteNode(string Id)
        {
            // A null id returns null directly instead of being passed on to GetNodeByKey.
            if (Id == null)
            {
                return null;
            }

            return GetNodeByKey(Id);
        }

        /// <summary>
        /// Clears the nodes.
        /// </summary>
        public void ClearNodes()
        {
            // Images and tags are cleared on every node before the collection itself is cleared,
            // so the detached nodes no longer hold bitmaps or site data.
            ClearNodes(Nodes);
            ClearTreeCache();
            Nodes.Clear();
        }

        private void ClearNodes(TreeNodesCollection treeNodesCollection)
        {
            foreach (var node in treeNodesCollection)
            {
                ClearNodes(node.Nodes);
                node.LeftImages.Clear();
                node.Tag = null;
            }
        }

        /// <summary>
        /// Shows only the site name in the node while its label is being edited
        /// </summary>
        protected override void OnBeforeLabelEdit(CancelableNodeEventArgs e)
        {
            if (e == null || e.TreeNode == null)
            {
                return;
            }

            var siteInfo = e.TreeNode.Tag as SiteInfo;
            if (siteInfo == null)
            {
                return;
            }

            // While editing, the label holds only the name, without the version that the node text
            // normally shows.
            e.TreeNode.Text = siteInfo.Name;
        }

        /// <summary>
        /// Change node Text back to siteInfo.Name i.e if label renaming was aborted or SitesInformationNamePanel closed without any changes.
        /// </summary>
        protected override void OnAfterLabelEdit(NodeEventArgs e)
        {
            if (e == null || e.TreeNode == null)
            {
                return;
            }

            var siteInfo = e.TreeNode.Tag as SiteInfo;
            if (siteInfo == null)
            {
                return;
            }

            // The base handler runs only when the edited text differs from the stored name, so an
            // unchanged or cancelled edit raises no rename.
            if (String.Compare(e.TreeNode.Text, siteInfo.Name, StringComparison.Ordinal) != 0)
            {
                base.OnAfterLabelEdit(e); // rename of label was done if text at the node is a not same as the name in SitesInformation panel.
            }

            // The label is always restored to the name and version format, even after a real
            // rename, since the new name reaches SiteInfo through RenameSite.
            e.TreeNode.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Forms.SiteNodeName,
                siteInfo.Name, siteInfo.ServerVersion.DisplayVersion);
        }

        /// <summary>
        /// Renames the site.
        /// </summary>
        /// <param name="siteID">The key.</param>
        /// <param name="newName">The new name of the site.</param>
        public void RenameSite(string siteID, string newName)
        {
            var node = FindSiteNode(siteID);
            if (node != null)
            {
                // The tag is assumed to be a SiteInfo; any other tag makes the next line throw.
                var siteInfo = node.Tag as SiteInfo;
                siteInfo.Name = newName;
                node.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Forms.SiteNodeName,
                    siteInfo.Name, siteInfo.ServerVersion.DisplayVersion);
                UpdateTreeCache(siteInfo);
            }
        }


        /// <summary>
        /// Updates the current site.
        /// </summary>
        /// <param name="vmoClient"></param>
        public void UpdateSite(IVmoClient vmoClient)
        {
            if (vmoClient == null)
            {
                throw new ArgumentNullException(nameof(vmoClient));
            }

            var currentSite = vmoClient.ManagementServer;

            var node = FindSiteNode(currentSite.Id.ToString().ToUpperInvariant());
            if (node == null)
            {
                return;
            }

            // Only a node whose tag is a SiteInfo is updated; otherwise the call returns without
            // any change.
            if (!(node.Tag is SiteInfo siteInfoBase))
            {
                return;
            }

            siteInfoBase.Name = currentSite.Name;
            siteInfoBase.Description = currentSite.Description;
            siteInfoBase.LastModified = currentSite.LastModified;
            siteInfoBase.LastConfirmedHandshake = currentSite.LastStatusHandshake;
            siteInfoBase.ServerVersion = vmoClient.ServerConnection.ServerVersion;
            siteInfoBase.ServiceAccount = currentSite.ServiceAccount;

            // The address list is cleared and refilled in place, so any holder of the same list
            // sees the new addresses.
            siteInfoBase.ServerAddresses.Clear();
            foreach (var address in currentSite.Addresses)
            {
                siteInfoBase.ServerAddresses.Add(address);
            }

            var state = SiteTreeState.Attached;
            if (currentSite.MasterSite != null)
            {
                if (currentSite.MasterSite.ConnectionState == ConnectionState.WaitRemoteAuthorize)
                {
                    state = SiteTreeState.WaitRemoteAuthorize;
                }
            }

            siteInfoBase.State = state;
            siteInfoBase.SynchronizationStatus = currentSite.SynchronizationStatus;
            siteInfoBase.IsTopNode = (currentSite.MasterSite == null);
            siteInfoBase.UserCanLogOnWithHomeSiteCredentials = true;

            // A server that cannot supply owner information keeps the previous site information
            // text.
            try
            {
                siteInfoBase.BasicSiteInformation =
                    SitesInformationManager.GenerateSiteInfoText(currentSite.BasicOwnerInformation, true);
            }
            catch (NotSupportedException)
            {
            }

            try
            {
                siteInfoBase.ManagementServerStatus = currentSite.GetServiceStatus();
            }
            // fail silently if all management server services are not running, this is an expected behavior see task DCAT-147
            catch (NotSupportedException)
            {
            }
            catch (VmoException)
            {
            }

            node.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Forms.SiteNodeName,
                siteInfoBase.Name, siteInfoBase.ServerVersion.DisplayVersion);
            SetIcon(node, siteInfoBase);
            var tooltip = CreateHomesiteTooltip(siteInfoBase);
            SetToolTip(siteInfoBase, tooltip);
            UpdateTreeCache(siteInfoBase); // updates the new InfoText with the site information changes
        }

        /// <summary>
        /// Update the SitesTree with new slave site information
        /// </summary>
        /// <param name="updatedSiteInfo">The collection of updated site information for the hierarchy</param>
        /// <param name="childSite">The slave site to be updated</param>
        /// <param name="siteInfo">The collected information about the site</param>
        /// <param name="status">The current management server service status for the site</param>
        public void UpdateSlaveSiteInformation(ConcurrentDictionary<string, SiteInfo> updatedSiteInfo, ChildSite childSite, SiteInfo siteInfo, ManagementServiceStatus status)
        {
            if (childSite == null || updatedSiteInfo == null || siteInfo == null)
            {
                return;
            }

            siteInfo = SitesInformationManager.GetSiteInfoFromChildSite(childSite, siteInfo, status);

            if (siteInfo != null)
            {
                // Inserts a new id or replaces an existing one, so the dictionary keeps only the
                // latest information per site.
                if (!updatedSiteInfo.Keys.Contains(siteInfo.Id))
                {
                    updatedSiteInfo.TryAdd(siteInfo.Id, siteInfo);
                }
                else
                {
                    updatedSiteInfo[siteInfo.Id] = siteInfo;
                }
            }
        }

        /// <summary>
        /// Updates the UI with the new information contained in the updated information.
        /// </summary>
        /// <param name="updatedInformation"> The updated information from Update Hierarchy or Collect Site Information.</param>
        /// <param name="tooltipData">The collection of set tooltips.</param>
        public void UpdateHomeSlaveSitesInUI(ConcurrentDictionary<string, SiteInfo> updatedInformation, ConcurrentDictionary<string, string> tooltipData)
        {
            if (updatedInformation != null)
            {
                if (updatedInformation.Count == 0)
                {
                    return;
                }

                // At most 50 ids are handled per call; any others stay in the dictionary for a
                // later call. Ids are upper-cased to match node keys.
                foreach (var id in updatedInformation.Keys.Select(id => id.ToUpperInvariant()).Take(50))
                {
                    var node = FindSiteNode(id);
                    var siteInfoBase = GetSiteInfoFromNode(id);

                    SiteInfo siteInfo = null;

                    if (node != null)
                    {
                        // Because && binds tighter than ||, this returns when the id is missing
                        // from the dictionary and the node already has site information, which
                        // stops the rest of the batch and leaves that entry unremoved.
                        if (updatedInformation == null
                            || string.IsNullOrEmpty(id)
                            || !updatedInformation.TryGetValue(id, out siteInfo)
                            && siteInfoBase != null)
                        {
                            return;
                        }

                        siteInfoBase = SitesInformationManager.UpdateSiteInfo(siteInfoBase, siteInfo);
                        node.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, Forms.SiteNodeName,
                            siteInfoBase.Name, siteInfoBase.ServerVersion.DisplayVersion);
                        SetIcon(node, siteInfoBase);
                        var tooltip = GetSlaveSiteToolTip(tooltipData, siteInfoBase.Id);
                        SetToolTip(siteInfoBase, tooltip);
                        UpdateTreeCache(siteInfoBase); // updates the new InfoText with the site information changes
                    }

                    // By now we should have a siteInfo and added the information about the site to the UI and site information tabs using the tooltip information and the information provided in updated information.

                    // Remove from the updated information queue.
                    updatedInformation.TryRemove(id, out siteInfoBase);
                }
            }
        }

        /// <summary>
        /// Updates the tooltip of the site.
        /// </summary>
        /// <param name="homeSiteID">The home site ID.</param>
        public void UpdateHomeSiteTooltips(string homeSiteID)
        {
            if (!string.IsNullOrEmpty(homeSiteID))
            {
                var homeSiteNode = FindSiteNode(homeSiteID);
                if (homeSiteNode == null)
                {
                    return;
                }

                var siteInfo = homeSiteNode.Tag as SiteInfo;
                if (siteInfo == null)
                {
                    return;
                }

                var tooltip = CreateHomesiteTooltip(siteInfo);
                SetToolTip(siteInfo, tooltip);
                UpdateTreeCache(siteInfo); // stores the tooltip text in the cache
            }
        }

        /// <summary>
        /// Updates the state and should be used only for slave sites
        /// </summary>
        public void UpdateSlaveSiteState(string siteId, SiteTreeState state, ConcurrentDictionary<string, string> tooltipData)
        {
            var node = FindSiteNode(siteId);
            if (node == null)
            {
                return;
            }

            var siteInfo = node.Tag as SiteInfo;
            if (siteInfo == null)
            {
                return;
            }

            siteInfo.State = state;
            SetIcon(node, siteInfo);
            var tooltip = GetSlaveSiteToolTip(tooltipData, siteInfo.Id);
            SetToolTip(siteInfo, tooltip);
        }

        public void RemoveSite(string siteId, bool pseudoRemove)
        {
            var node = FindSiteNode(siteId);
            if (node == null)
            {
                return;
            }

            RecursiveRemoveSites(node, pseudoRemove);

            if (pseudoRemove)
            {
                var siteInfo = node.Tag as SiteInfo;
                if (siteInfo == null)
                {
                    return;
                }

                siteInfo.State = SiteTreeState.PseudoDeleted;
                SetIcon(node, siteInfo);

                // A pseudo-removed site keeps its node and only shows as deleted, with an empty
                // extra tooltip text.
                var tooltip = string.Empty;
                SetToolTip(siteInfo, tooltip);
            }
            else
            {
                node.Remove();
            }

            // The site leaves the cache in both modes, even when its node stays visible as
            // pseudo-deleted.
            RemoveFromTreeCache(siteId);
        }

        private void RecursiveRemoveSites(UltraTreeNode siteNode, bool pseudoRemove)
        {
            // Children are collected first and removed afterwards, since removing nodes while
            // enumerating the collection would change it during the loop.
            var removeProperty = new List<UltraTreeNode>();
            foreach (var currNode in siteNode.Nodes)
            {
                // Descendants are handled before their parent, so the whole subtree is marked or
                // removed and dropped from the cache.
                if (currNode.Nodes.Count > 0)
                {
                    RecursiveRemoveSites(currNode, pseudoRemove);
                }

                removeProperty.Add(currNode);
            }

            foreach (var node in removeProperty)
            {
                var siteInfo = node.Tag as SiteInfo;
                if (siteInfo != null)
                {
                    if (pseudoRemove)
                    {
                        siteInfo.State = SiteTreeState.PseudoDeleted;
                        SetIcon(node, siteInfo);

                        var tooltip = string.Empty;
                        SetToolTip(siteInfo, tooltip);
                    }
                    else
                    {
                        node.Remove();
                    }

                    RemoveFromTreeCache(siteInfo.Id);
                }
            }
        }

        private static string CreateHomesiteTooltip(SiteInfo siteInfo)
        {
            var mgmtServiceStatus = GetManagementServiceStatusDescription(siteInfo.ManagementServerStatus);
            // The home site tooltip is two line breaks followed by the site information text and
            // the service status text.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}{1}{2}{3}",
                Environment.NewLine,
                Environment.NewLine,
                siteInfo.BasicSiteInformation,
                mgmtServiceStatus);
        }

        private static string CreateBasicTooltip(ManagementServiceStatus managementServerServiceStatus)
        {
            var mgmtServiceStatus = GetManagementServiceStatusDescription(managementServerServiceStatus);

            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}{3}",
                Environment.NewLine,
                Environment.NewLine,
                Forms.ManagementServerStatus,
                mgmtServiceStatus);
        }

        public static string GetManagementServiceStatusDescription(ManagementServiceStatus managementServerStatus)
        {
            // A status not listed below gives an empty description.
            var mgmtServiceStatus = string.Empty;
            switch (managementServerStatus)
            {
                case ManagementServiceStatus.Running:
                    mgmtServiceStatus = Forms.ServiceRunning;
                    break;
                case ManagementServiceStatus.Stopped:
                    mgmtServiceStatus = Forms.ServiceStopped;
                    break;
                case ManagementServiceStatus.PendingStatus:
                    mgmtServiceStatus = Forms.ServicePendingStatus;
                    break;
                case ManagementServiceStatus.NotSupported:
                    mgmtServiceStatus = Forms.ToolTipVersionNotSupported;
                    break;
                case ManagementServiceStatus.ConnectionFailed:
                    mgmtServiceStatus = Forms.ToolTipVersionConnectionFailed;
                    break;
            }

            return mgmtServiceStatus;
        }

        private static string GetSlaveSiteToolTip(ConcurrentDictionary<string, string> tooltipData, string siteID)
        {
            string tooltip;
            // An empty dictionary or an id without an entry gives an empty tooltip; a null
            // dictionary throws.
            if (tooltipData.Count() != 0)
            {
                if (!tooltipData.TryGetValue(siteID, out tooltip))
                {
                    tooltip = string.Empty;
                }
            }
            else
            {
                tooltip = string.Empty;
            }

            return tooltip;
        }

        private void SetToolTip(SiteInfo siteInfo, string tooltip)
        {
            // Without state display every tooltip is empty, whatever the site state.
            if (!_showStateIconAndToolTip)
            {
                siteInfo.ToolTip = "";
                return;
            }

            switch (siteInfo.State)
            {
                case SiteTreeState.Attached:

                    // note that this state does not indicate we can access the server, just that it's in Attached state

                    if (siteInfo.SynchronizationStatus != 0 ||
                        siteInfo.ManagementServerStatus == ManagementServiceStatus.ConnectionFailed)
                    {
                        // there are synchronization problems, or the service is not started
                        siteInfo.ToolTip = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}{1}", Forms.SiteSynchronizationProblem, tooltip);
                    }
                    else if (!siteInfo.UserCanLogOnWithHomeSiteCredentials)
                    {
                        // we do not have the authorization from homesite credentials
                        siteInfo.ToolTip = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}{1}", Forms.SiteLogOnProblem, tooltip);
                    }
                    else
                    {
                        // the site is attached and in sync
                        siteInfo.ToolTip = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}{1}", Forms.SiteAttached, tooltip);
                    }

                    break;

                case SiteTreeState.AttachPending:
                case SiteTreeState.PseudoAdded:
                case SiteTreeState.PseudoAttaching:
                    siteInfo.ToolTip = Forms.SiteAttaching; // there is "possibly" no synchronization problem
                    break;
                case SiteTreeState.Unauthorized: // no info about authorized is known, statusbits are needed
                case SiteTreeState.WaitRemoteAuthorize:
                    siteInfo.ToolTip = Forms.SiteAuthorizationIsNeeded;
                    break;
                case SiteTreeState.PseudoDeleted:
                    siteInfo.ToolTip = Forms.SiteDeleted;
                    break;
                default:
                    siteInfo.ToolTip = "";
                    break;
            }
        }

        /// <summary>
        /// Draws the overlay on a copy of the active image; white pixels of the overlay become
        /// transparent, and the overlay bitmap itself is changed by that call.
        /// </summary>
        private static System.Drawing.Bitmap Overlay(System.Drawing.Bitmap active, System.Drawing.Bitmap overlay)
        {
            var image = new System.Drawing.Bitmap(active);
            var g = System.Drawing.Graphics.FromImage(image);
            overlay.MakeTransparent(System.Drawing.Color.White);
            g.DrawImage(overlay, 0, 0);
            g.Dispose();
            return image;
        }

        private void SetIcon(UltraTreeNode node, SiteInfo siteInfo)
        {
            System.Drawing.Bitmap bitmapImage = null;
            var icon = 0;

            // Without state display every node gets image list index 0.
            if (!_showStateIconAndToolTip)
            {
                icon = 0;
            }
            else
            {
                switch (siteInfo.State)
                {
                    case SiteTreeState.Attached:

                        // note that this state does not indicate we can access the server, just that it's in Attached state

                        icon = siteInfo.IsTopNode
                            ? 116 // the current site
                            : 0; // attached no problem

                        // A problem draws the overlay image on top of the state image as a new
                        // bitmap instead of using a plain image index.
                        if (siteInfo.SynchronizationStatus != 0 ||
                            !siteInfo.UserCanLogOnWithHomeSiteCredentials ||
                            siteInfo.ManagementServerStatus == ManagementServiceStatus.ConnectionFailed)
                        {
                            // there are synchronization problems, or we do not have the authorization from homesite credentials or the site is not started
                            bitmapImage = GetImageListBitmap(icon);
                            bitmapImage = Overlay(bitmapImage, GetImageListBitmap(31));
                        }


                        break;
                    case SiteTreeState.AttachPending:
                    case SiteTreeState.PseudoAdded:
                    case SiteTreeState.PseudoAttaching:
                        icon = 112; // there is no sync problem
                        break;

                    case SiteTreeState.Unauthorized: // no info about authorized is known, statusbits are needed
                    case SiteTreeState.WaitRemoteAuthorize:
                        icon = 111;
                        break;
                    case SiteTreeState.PseudoDeleted:
                        icon = 113;
                        break;
                    default:
                        icon = 0; // just to be sure
                        break;
                }
            }

            // Old images are cleared first so each node always shows exactly one left image.
            node.LeftImages.Clear();
            if (bitmapImage != null)
            {
                node.LeftImages.Add(bitmapImage);
            }
            else
            {
                node.LeftImages.Add(icon);
            }
        }

        /// <summary>
        /// Compares the connection state of the homesite and the cache of the sitetree.
        /// </summary>
        /// <param name="managementServer">the managementserver for the homesite</param>
        public bool HomeSiteIconUpToDate(ManagementServer managementServer)
        {
            if (managementServer == null)
            {
                throw new ArgumentNullException(nameof(managementServer));
            }

            // Get the id from the managementserver
            var id = managementServer.Id.ToString().ToUpperInvariant();

            // get the siteinfo string from the homesite in the cache.
            var siteInfo = GetSiteInfoFromNode(id);
            if (siteInfo == null)
            {
                // something is wrong; the homesite id was not found in the cache.
                return false;
            }

            // With a parent site, the cached home site must match its attached state and must not
            // be marked as top node.
            if (managementServer.MasterSite != null)
            {
                if (managementServer.MasterSite.ConnectionState == ConnectionState.Attached &&
                    siteInfo.State != SiteTreeState.Attached)
                {
                    // Connection states of the homesite is not same, if the siteinfo has a different state.
                    return false;
                }

                if (managementServer.MasterSite.ConnectionState != ConnectionState.Attached &&
                    siteInfo.State == SiteTreeState.Attached)
                {
                    // Connection states of the homesite is not same, if the siteinfo has a different state.
                    return false;
                }

                if (siteInfo.IsTopNode)
                {
                    // This siteInfo is no longer a homesite.
                    return false;
                }
            }
            else
            {
                // Without a parent site, the cached home site must be the top node and be
                // attached.
                if (!siteInfo.IsTopNode)
                {
                    // This siteInfo is no longer a homesite.
                    return false;
                }

                if (siteInfo.State != SiteTreeState.Attached)
                {
                    // we have a homesite without a master site and it's offline (just to be sure since we do not support pseudo-adding of homesites).
                    return false;
                }
            }


            return true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            Override overrideObject = new Override();
            var comparer = new TreeSortComparer();

            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();

            FullRowSelect = true;
            HideSelection = false;
            overrideObject.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            overrideObject.SortComparer = comparer;
            Override = overrideObject;
            ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.None;

            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
