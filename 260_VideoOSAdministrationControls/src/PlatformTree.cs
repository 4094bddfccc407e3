/*
 * Fills a tree with plug-in items described by ItemNode definitions and tags each item node with a
 * PlatformAddInTag that carries its item, icon and operational state. Load builds a flat
 * root-plus-items tree. LoadDynamic and LoadDynamicWithChildren can give items a NeedNodes flag
 * and a "loading" placeholder child, and the LoadDynamicContent overloads later replace a parent's
 * children with the next level. All loaders wrap their work in BeginUpdate/EndUpdate, and the
 * first three raise the shared _ignoreChanges flag while they rebuild. Item node keys are ObjectId
 * strings, which SelectPlatformNode and UpdateNode use to find items.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Infragistics.Win.UltraWinTree;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.Administration.Controls

{
    public class PlatformTree : TreeBase
    {
        #region Private fields

        /// <summary>
        /// Load sets this from its argument, while LoadDynamic and LoadDynamicWithChildren reset it
        /// to false. When it is true, Load makes each item node label-editable.
        /// </summary>
        private bool _labelEdit;
        /// <summary>
        /// True while Load, LoadDynamic or LoadDynamicWithChildren rebuilds the nodes. It can be
        /// read and set through IgnoreChanges.
        /// </summary>
        private bool _ignoreChanges;
        private System.ComponentModel.IContainer components;
        #endregion Private fields

        #region Constructor

        public PlatformTree()
        {
            InitializeComponent();
        }

        #endregion

        #region Public methods

        public bool IgnoreChanges
        {
             get { return _ignoreChanges; }
             set { _ignoreChanges = value; }
        }
        /// <summary>
        /// Rebuilds the tree as one root for itemNode, tagged with an empty placeholder Item of the
        /// same kind, plus one child per item keyed by its ObjectId. An item that fails, for
        /// example because its key already exists, is passed to the exception handler and skipped,
        /// so the remaining items still load. A null items list gives a root with no children.
        /// </summary>
        public void Load(ItemNode itemNode, List<Item> items, bool labelEdit)
        {
            try
            {
                if (itemNode == null)
                {
                    throw new ArgumentNullException("itemNode");
                }

                BeginUpdate();
                _labelEdit = labelEdit;
                // The root and every item node share this one 16x16 icon derived from
                // itemNode.Icon.
                var icon = Get16X16Image(itemNode.Icon);

                var rootNode = new UltraTreeNode(itemNode.ItemKind.ToString(), itemNode.NameMultiple ?? itemNode.Name);
                var rootTag = new PlatformAddInTag(itemNode, new Item(null, "", FolderType.No, itemNode.ItemKind), false, true, icon, OperationalState.Ok);
                rootNode.Tag = rootTag;
                rootNode.LeftImages.Add(rootTag.RenderIcon(null));


                // The flag is set before Nodes.Clear so that the removal and re-adding both happen
                // under it; the finally block clears it even when loading throws.
                _ignoreChanges = true;
                Nodes.Clear();
                Nodes.Add(rootNode);
                if (items != null)
                {
                    foreach (var item in items)
                    {
                        try
                        {
                            var state = GetState(itemNode, item);
                            var platformAddInTag = new PlatformAddInTag(itemNode, item, true, false, icon, state);
                            var node = new UltraTreeNode(item.FQID.ObjectId.ToString(), item.Name)
                                                        {
                                                            Tag = platformAddInTag
                                                        };

                            node.LeftImages.Clear();
                            node.LeftImages.Add(platformAddInTag.RenderIcon(null));
                            if (_labelEdit)
                                node.Override.LabelEdit = Infragistics.Win.DefaultableBoolean.True;
                            rootNode.Nodes.Add(node);
                        }
                        catch (Exception ex)
                        {
                            EnvironmentManager.Instance.ExceptionHandler("FillTree - Duplicate ID:" + item.FQID.ObjectId, ex);
                        }
                    }
                }

                // The root and its first child are expanded only when at least one item was added;
                // otherwise the root stays collapsed.
                if (rootNode.Nodes.Count > 0)
                {
                    rootNode.Expanded = true;
                    rootNode.Nodes[0].Expanded = true;
                }
            }
            finally
            {
                _ignoreChanges = false;
                EndUpdate();
            }
            Update();
        }

        /// <summary>
        /// Rebuilds the tree as a root for itemNode, with a null Tag, and one node per parent item.
        /// When parentTreeList is given, each item gets a chain of nested nodes, one per entry,
        /// each hung under the previous one. The deepest node of the chain, or the item node itself
        /// when there is no list, is marked NeedNodes and gets a placeholder child. parentItemNode
        /// must not be null whenever parents is not null.
        /// </summary>
        public void LoadDynamic(ItemNode parentItemNode, ItemNode itemNode, List<Item> parents,
                                ItemNode[] parentTreeList)
        {
            try
            {
                if (itemNode == null)
                {
                    throw new ArgumentNullException("itemNode");
                }

                BeginUpdate();

                _labelEdit = false;
                _ignoreChanges = true;

                // The root's expanded state is read before clearing and restored at the end, so
                // reloading keeps the top level open or closed as it was.
                var rootNode1Expanded = (Nodes.Count > 0 && Nodes[0].Expanded);

                Override.NodeAppearance.Image = Get16X16Image(itemNode.Icon);
                var rootNode = new UltraTreeNode(itemNode.ItemKind.ToString(), itemNode.NameMultiple ?? itemNode.Name);
                rootNode.Tag = null;

                Nodes.Clear();
                Nodes.Add(rootNode);

                // The tree-wide default image is reset to null after the root is added; item nodes
                // carry their icons as left images instead.
                Override.NodeAppearance.Image = null;

                if (parents != null)
                {
                    if (parentItemNode == null)
                    {
                        throw new ArgumentNullException("parentItemNode");
                    }
                    var icon = Get16X16Image(parentItemNode.Icon);

                    foreach (var item in parents)
                    {
                        try
                        {
                            var node = new UltraTreeNode(item.FQID.ObjectId.ToString(), item.Name);
                            var platformAddInTag = new PlatformAddInTag(itemNode, item, itemNode.ItemKind, true, icon,
                                                                        OperationalState.Ok);
                            node.Tag = platformAddInTag;
                            node.LeftImages.Add(platformAddInTag.RenderIcon(null));
                            rootNode.Nodes.Add(node);

                            if (parentTreeList != null)
                            {
                                for (var i = 0; i < parentTreeList.Length; i++)
                                {
                                    var itemNode3 = parentTreeList[i];
                                    var icon3 = Get16X16Image(itemNode3.Icon);
                                    var node3 =
                                        new UltraTreeNode(item.FQID.ObjectId.ToString() + itemNode3.ItemKind, itemNode3.Name);
                                    // State and the ItemsAllowed flag come from parentItemNode for
                                    // every level, while the icon and name come from that level's
                                    // entry.
                                    var h3 = GetState(parentItemNode, item);

                                    var itemTag3 = new PlatformAddInTag(itemNode, item, parentItemNode.ItemKind, ((uint)parentItemNode.ItemsAllowed) != 0, icon3, h3);
                                    node3.Tag = itemTag3;
                                    node3.LeftImages.Add(itemTag3.RenderIcon(null));
                                    node.Nodes.Add(node3);

                                    // Moving node down the chain makes the next level, and in the
                                    // end the placeholder, attach under the deepest node.
                                    node = node3;
                                }
                            }
                            ((PlatformAddInTag)node.Tag).NeedNodes = true;

                            // The placeholder has a new Guid as key and a null Tag, unlike item
                            // nodes. The LoadDynamicContent overloads remove it when they clear
                            // the parent's children.
                            var loading = Guid.NewGuid();
                            var loadingNode = new UltraTreeNode(loading.ToString(), Properties.Forms.Loading);
                            loadingNode.Tag = null;
                            node.Nodes.Add(loadingNode);
                        }
                        catch (Exception ex)
                        {
                            EnvironmentManager.Instance.ExceptionHandler("FillTree - Duplicate ID:" + item.FQID.ObjectId, ex);
                        }
                    }
                }

                if (Nodes.Count > 0)
                    Nodes[0].Expanded = rootNode1Expanded;

                _ignoreChanges = false;
            }
            finally
            {
                EndUpdate();
            }
            Update();
        }

        /// <summary>
        /// Works like Load, but never enables label editing and keeps the root's expanded state
        /// across reloads. Items get a NeedNodes flag and a loading placeholder whenever itemNode
        /// defines child ItemNodes. It ends by selecting the root through SelectPlatformNode with
        /// an empty id.
        /// </summary>
        public void LoadDynamicWithChildren(ItemNode itemNode, Collection<Item> items)
        {
            try
            {
                if (itemNode == null)
                {
                    throw new ArgumentNullException("itemNode");
                }

                BeginUpdate();

                _labelEdit = false;
                _ignoreChanges = true;

                var rootNode1Expanded = (Nodes.Count > 0 && Nodes[0].Expanded);

                var icon = Get16X16Image(itemNode.Icon);
                Override.NodeAppearance.Image = icon;
                var rootNode = new UltraTreeNode(itemNode.ItemKind.ToString(), itemNode.NameMultiple ?? itemNode.Name);
                rootNode.Tag = new PlatformAddInTag(itemNode, new Item(null, "", FolderType.No, itemNode.ItemKind), false, true, icon, OperationalState.Ok);

                Nodes.Clear();
                Nodes.Add(rootNode);

                Override.NodeAppearance.Image = null;

                if (items != null)
                {
                    foreach (var item in items)
                    {
                        try
                        {
                            var node = new UltraTreeNode(item.FQID.ObjectId.ToString(), item.Name);
                            var state = GetState(itemNode, item);
                            var platformAddInTag = new PlatformAddInTag(itemNode, item, true, false, icon, state);
                            node.Tag = platformAddInTag;
                            node.LeftImages.Add(platformAddInTag.RenderIcon(null));
                            rootNode.Nodes.Add(node);

                            // Children are marked as pending only when the definition has
                            // sub-ItemNodes; otherwise the item stays a leaf.
                            if (itemNode.ItemNodes != null && itemNode.ItemNodes.Count > 0)
                            {
                                ((PlatformAddInTag)node.Tag).NeedNodes = true;
                                var loading = Guid.NewGuid();
                                var loadingNode = new UltraTreeNode(loading.ToString(), Properties.Forms.Loading);
                                loadingNode.Tag = null;
                                node.Nodes.Add(loadingNode);
                            }
                        }
                        catch (Exception ex)
                        {
                            EnvironmentManager.Instance.ExceptionHandler(
                                "FillTree - Duplicate ID:" + item.FQID.ObjectId, ex);
                        }
                    }
                }

                if (Nodes.Count > 0)
                    Nodes[0].Expanded = rootNode1Expanded;

                _ignoreChanges = false;

                SelectPlatformNode(Guid.Empty, new Collection<string>());
            }
            finally
            {
                EndUpdate();
            }
            Update();
        }

        /// <summary>
        /// Replaces the children of parent, including any loading placeholder, with one node per
        /// item. The new nodes get no placeholder, so they end the branch. When items or parent is
        /// null the nodes are left as they are, but the root is still selected.
        /// </summary>
        public void LoadDynamicContent(UltraTreeNode parent, ItemNode itemNode, List<Item> items)
        {
            if (itemNode == null)
            {
                throw new ArgumentNullException("itemNode");
            }
            try
            {
                BeginUpdate();
                if (items != null && parent != null)
                {
                    parent.Nodes.Clear();
                    var icon = Get16X16Image(itemNode.Icon);
                    foreach (var item in items)
                    {
                        try
                        {
                            var node = new UltraTreeNode(item.FQID.ObjectId.ToString(), item.Name);
                            var state = GetState(itemNode, item);
                            var platformAddInTag = new PlatformAddInTag(itemNode, item, true, false, icon, state);
                            node.Tag = platformAddInTag;
                            node.LeftImages.Add(platformAddInTag.RenderIcon(null));
                            parent.Nodes.Add(node);
                        }
                        catch (Exception ex)
                        {
                            EnvironmentManager.Instance.ExceptionHandler(
                                "FillTree - Duplicate ID:" + item.FQID.ObjectId, ex);
                        }   
                    }
                    if (parent.Nodes.Count > 0)
                        parent.Nodes[0].Expanded = true;
                }
                SelectPlatformNode(Guid.Empty, new Collection<string>());
            }
            finally
            {
                EndUpdate();

            }
            Update();
        }

        /// <summary>
        /// Replaces parent's children with the items of each ItemNode whose PlacementHint is
        /// Unique, asking its ItemManager for the items under parentItem. Items whose definition
        /// has further ItemNodes get NeedNodes and a placeholder, so the tree fills one level per
        /// call. Definitions with other placement hints are skipped. A null parent leaves the nodes
        /// unchanged apart from selecting the root.
        /// </summary>
        public void LoadDynamicContent(UltraTreeNode parent, List<ItemNode> itemNodes,
                                       Item parentItem)
        {
            if (itemNodes == null)
            {
                throw new ArgumentNullException("itemNodes");
            }
            try
            {
                BeginUpdate();
                if (parent != null)
                {
                    parent.Nodes.Clear();
                    foreach (var node in itemNodes)
                    {
                        if (node.PlacementHint == PlacementHint.Unique)
                        {
                            // An exception from GetItems is not caught inside the loop. It leaves
                            // the method, and EndUpdate still runs in the finally block.
                            var list = node.ItemManager.GetItems(parentItem);

                            var icon = Get16X16Image(node.Icon);
                            foreach (var item in list)
                            {
                                try
                                {
                                    var treeNode = new UltraTreeNode(item.FQID.ObjectId.ToString(), item.Name);
                                    var state = GetState(node, item);
                                    var platformAddInTag = new PlatformAddInTag(node, item, true, false, icon, state);
                                    treeNode.Tag = platformAddInTag;
                                    treeNode.LeftImages.Add(platformAddInTag.RenderIcon(null));
                                    parent.Nodes.Add(treeNode);
                                    
                                    if (node.ItemNodes != null && node.ItemNodes.Count > 0)
                                    {
                                        ((PlatformAddInTag)treeNode.Tag).NeedNodes = true;
                                        var loading = Guid.NewGuid();
                                        var loadingNode = new UltraTreeNode(loading.ToString(), Properties.Forms.Loading);
                                        loadingNode.Tag = null;
                                        treeNode.Nodes.Add(loadingNode);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    EnvironmentManager.Instance.ExceptionHandler(
                                        "FillTree - Duplicate ID:" + item.FQID.ObjectId, ex);
                                }
                            }
                        }
                    }
                }
                SelectPlatformNode(Guid.Empty, new Collection<string>());
            }
            finally
            {
                EndUpdate();

            }
            Update();
        }

        /// <summary>
        /// Guid.Empty selects the root, and Nodes[0] throws on an empty tree. Otherwise the node
        /// keyed by id is selected, made active and scrolled into view. When that id is not found,
        /// parentKeys is walked in order, and the first found node that is still collapsed is
        /// expanded. The method then returns without selecting anything.
        /// </summary>
        public void SelectPlatformNode(Guid id, Collection<string> parentKeys)
        {
            UltraTreeNode selectNode;
            if (id == Guid.Empty)
                selectNode = Nodes[0];
            else
                selectNode = GetNodeByKey(id);

            if (selectNode == null)
            {
                // parentKeys is used, and checked for null, only when the id was not found.
                if (parentKeys == null)
                {
                    throw new ArgumentNullException("parentKeys");
                }
                foreach (var key in parentKeys)
                {
                    selectNode = GetNodeByKey(key);
                    if (selectNode != null && !selectNode.Expanded)
                    {
                        selectNode.Expanded = true;
                        return;
                    }
                }
            }
            else
            {
                if (selectNode.Selected == true)
                    selectNode.Selected = false;
                selectNode.Selected = true;
                if (ActiveNode != selectNode)
                    ActiveNode = selectNode;
                selectNode.BringIntoView();
            }
        }

        /// <summary>
        /// Renames the node keyed by instanceId. When that node carries a PlatformAddInTag with an
        /// Item, the Item is renamed too, so both show the same name. Unknown ids are ignored.
        /// </summary>
        public void UpdateNode(Guid instanceId, string name)
        {
            var theNode = GetNodeByKey(instanceId.ToString());
            if (theNode != null)
            {
                theNode.Text = name;
                var tag = theNode.Tag as PlatformAddInTag;
                if (tag?.Item != null)
                {
                    tag.Item.Name = name;
                }
            }
        }

        /// <summary>
        /// Disabled takes precedence when the item's properties say so; otherwise the ItemManager's
        /// state is used. Any exception, or a missing ItemManager, falls back to Ok, so one failing
        /// item cannot stop a load.
        /// </summary>
        private static OperationalState GetState(ItemNode itemNode, Item item)
        {
            OperationalState result;
            try
            {
                if (GetPropertyDisableState(item))
                {
                    return OperationalState.Disabled;
                }
                if (itemNode != null && itemNode.ItemManager != null)
                {
                    var operationalState = itemNode.ItemManager.GetOperationalState(item);
                    result = operationalState;
                    return result;
                }
            }
            catch
            {
            }
            result = OperationalState.Ok;
            return result;
        }
        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Treats an item as disabled when Properties has Disabled set to "Yes" or "True", or
        /// Enabled set to "No" or "False". The comparison is exact and case-sensitive, so "true"
        /// does not count. A null item is not disabled. Example: Enabled="False" gives true even
        /// without a Disabled entry.
        /// </summary>
        public static bool GetPropertyDisableState(Item item)
        {
            if (item == null)
            {
                return false;
            }
            var propertyDisable = (item.Properties.ContainsKey("Disabled") &&
                                      (item.Properties["Disabled"] == "Yes" ||
                                       item.Properties["Disabled"] == "True"));

            var propertyEnable = ((item.Properties.ContainsKey("Enabled") &&
                                  (item.Properties["Enabled"] == "No" ||
                                   item.Properties["Enabled"] == "False")));

            return propertyDisable || propertyEnable;
        }

        /// <summary>
        /// A null image gives a blank 16x16 bitmap, and a 16x16 image is returned as it is. Any
        /// other size is scaled into a new 16x16 bitmap, stretched if its aspect ratio differs.
        /// </summary>
        private static Image Get16X16Image(Image image)
        {
            if (image == null)
                return new Bitmap(16, 16);
            if (image.Width == 16 && image.Height == 16)
                return image;
            return new Bitmap(image, 16, 16);
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
