/*
 * Builds and drives a checkbox tree of management-client UI elements for one profile, under a
 * renamable root node with a navigation subtree and a details subtree. Load merges the given
 * navigation items with UI elements parsed from XML, then renders each subtree by matching every
 * element's parent id against node keys. Elements that hang off a navigation item are moved under
 * a copy of that item placed in the details subtree. Load must run before SetProfileName,
 * SelectAll, UnselectAll, CheckNode or UncheckNode can have an effect, since they all act on the
 * nodes it creates.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// UI Elements View	
    /// This control is used only once (MC management application).
    ///
    /// This means it does not have to support updating without reloading and it can contain logic specific to
    /// the management application.
    /// </summary>
    public class UIElementsTree : TreeBase
    {
        #region Private static fields

        /// <summary>
        /// Key of the single top-level node; elements whose raw parent is navigationRootKey are
        /// re-parented to this key so they render directly under the top node.
        /// </summary>
        private const string rootKey = "MCProfileRoot";

        /// <summary>
        /// Parent id used by the raw XML elements for top-level navigation, and the key of the
        /// navigation subtree node.
        /// </summary>
        private const string navigationRootKey = "Root";

        /// <summary>
        /// Key of the details subtree node and the parent id given to each generated details copy
        /// of a navigation item.
        /// </summary>
        private const string detailsRootKey = "DetailsRoot";

        #endregion

        #region Private fields

        /// <summary>
        /// Index into ImageList for the top node's image, used by Load.
        /// </summary>
        private readonly int _imageRootNode;

        /// <summary>
        /// Fallback ImageList index for the two subtree nodes and for any element whose
        /// ImageCollapsed is -1.
        /// </summary>
        private readonly int _unknownNodeImage;

        private IContainer components = null;

        #endregion

        #region Public methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public UIElementsTree() : base(false, false)
        {
            InitializeComponent();

            _imageRootNode = 156;

            _unknownNodeImage = 39;
        }

        /// <summary>
        /// Set the profile name shown on the root node.
        /// </summary>
        /// <param name="profileName"></param>
        public void SetProfileName(string profileName)
        {
            if (profileName == null)
            {
                throw new ArgumentNullException(nameof(profileName));
            }

            // After the null check above, this only rejects the empty string.
            if (string.IsNullOrEmpty(profileName))
            {
                throw new ArgumentException("Profile name can't be empty", nameof(profileName));
            }

            // Only top-level nodes are searched and the key comparison ignores case, so before
            // Load (or after the tree is cleared) nothing is renamed.
            foreach (var node in Nodes)
            {
                if (string.Equals(node.Key, rootKey, StringComparison.OrdinalIgnoreCase))
                {
                    node.Text = profileName;
                }
            }
        }

        /// <summary>
        /// Load the uiItems.
        /// 
        /// Shows three subtrees
        /// * rootKey (name of the profile)
        /// * Root (elements as placed by MeltaLio)
        /// * Details (navigation items with details if any
        ///
        /// Details for navigation items are copies of the navigation items with the same configurations as
        /// the original navigation item, but 'ParentUIElementId' is 'DetailsRoot'.
        /// 
        /// Navigation items is supported as Details for other navigation items.
        /// </summary>
        /// <param name="navigationUIItems"></param>
        public void Load(NavigationUIItemCollection navigationUIItems)
        {
            if (navigationUIItems == null)
            {
                throw new ArgumentNullException(nameof(navigationUIItems));
            }

            try
            {
                BeginUpdate();

                // The top node is label-editable, so the user can type the profile name directly
                // on it.
                var rootNode = new UltraTreeNode(rootKey, string.Format(
                    CultureInfo.CurrentCulture,
                    
                    Properties.Forms.TopNodeInTreeManagementClientProfileElements,
                    OemResources.Instance.Manager.ApplicationNameShort));
                rootNode.Override.NodeAppearance.Image = ImageList.Images[_imageRootNode];
                rootNode.Override.LabelEdit = DefaultableBoolean.True;

                // Clearing first means each Load rebuilds the whole tree instead of merging into
                // it.
                Nodes.Clear();
                Nodes.Add(rootNode);

                var navigationRootNode = new UltraTreeNode(navigationRootKey, string.Format(
                    CultureInfo.CurrentCulture,
                    Properties.Forms.TopNodeInTreeManagementClientProfileElementsNavigation,
                    OemResources.Instance.Manager.ApplicationNameShort));
                navigationRootNode.Override.NodeAppearance.Image = ImageList.Images[_unknownNodeImage];
                rootNode.Override.LabelEdit = DefaultableBoolean.True;
                rootNode.Nodes.Add(navigationRootNode);

                var detailsRootNode = new UltraTreeNode(detailsRootKey, string.Format(
                    CultureInfo.CurrentCulture,
                    Properties.Forms.TopNodeInTreeManagementClientProfileElementsDetails,
                    OemResources.Instance.Manager.ApplicationNameShort));
                detailsRootNode.Override.NodeAppearance.Image = ImageList.Images[_unknownNodeImage];
                rootNode.Override.LabelEdit = DefaultableBoolean.True;
                rootNode.Nodes.Add(detailsRootNode);

                // One merged collection feeds all three renders; each RenderTree call picks out
                // only the elements whose parent id equals its node's key.
                var uiElements = AddDetailsNodes(navigationUIItems);

                RenderTree(uiElements, navigationRootNode);
                RenderTree(uiElements, detailsRootNode);
                RenderTree(uiElements, rootNode);

                rootNode.Expanded = true;
                navigationRootNode.Expanded = true;
                detailsRootNode.Expanded = true;
            }
            finally
            {
                // EndUpdate sits in finally so painting resumes even if building the tree throws.
                EndUpdate();
            }

            Update();
        }

        private static NavigationUIItemCollection AddDetailsNodes(NavigationUIItemCollection navigationUIItems)
        {
            var returnCollection = new NavigationUIItemCollection();
            // Items are cloned so the caller's collection is not changed by anything added or
            // edited later.
            navigationUIItems.ToList().ForEach(f => returnCollection.Add(f.Clone()));

            // The XML is parsed on every call, so the parent-id edits made below only touch this
            // fresh copy.
            var uiElementRaw = NavigationUIItemCollection.FromXml(NavigationUIItemCollection.GetUIElementsXml());

            var detailsUIElementsReferingToNavigation = new System.Collections.Generic.List<NavigationUIItem>();
            foreach (var navigationUIElement in navigationUIItems)
            {
                // if some UIElements refers to this (navigation) item, they should be copied to the Details tree
                var detailsUIElements = uiElementRaw.Where(f => string.Equals(
                    f.ParentUIElementId,
                    navigationUIElement.UIElementId,
                    StringComparison.OrdinalIgnoreCase));
                // The query is lazy and runs twice, here and in the loop below, before any parent
                // id in it has been changed.
                if (detailsUIElements.Count() != 0)
                {
                    // make a details version of the navigation item
                    var navigationDetailKey = string.Format(CultureInfo.InvariantCulture, "{0}{1}", navigationUIElement.UIElementId, "Details");
                    // If an item with that details id already exists, no second copy is added, but
                    // the children are still re-parented to the existing one.
                    if (!returnCollection.Any(f => string.Equals(f.UIElementId, navigationDetailKey, StringComparison.OrdinalIgnoreCase)))
                    { 
                        var navigationItemDetails = navigationUIElement.Clone();
                        navigationItemDetails.ParentUIElementId = detailsRootKey;
                        navigationItemDetails.UIElementId = navigationDetailKey;
                        returnCollection.Add(navigationItemDetails);
                    }

                    foreach (var detailsUIElement in detailsUIElements)
                    {
                        detailsUIElement.ParentUIElementId = navigationDetailKey;
                        detailsUIElementsReferingToNavigation.Add(detailsUIElement);
                    }
                }
            }

            // Re-parented elements are added only after every navigation item has been checked.
            detailsUIElementsReferingToNavigation.ForEach(f => returnCollection.Add(f));

            // Raw elements already moved into the details subtree are skipped by case-insensitive
            // id so they are not added twice.
            foreach (var uiElement in uiElementRaw.Where(
                f => !detailsUIElementsReferingToNavigation.Any(
                    i => string.Equals(i.UIElementId, f.UIElementId, StringComparison.OrdinalIgnoreCase))))
            {
                // if element is a navigation root add it to the base root instead
                if (string.Equals(uiElement.ParentUIElementId, navigationRootKey, StringComparison.OrdinalIgnoreCase))
                {
                    // A clone is re-parented rather than the parsed element itself.
                    var clonedUIElement = uiElement.Clone();
                    clonedUIElement.ParentUIElementId = rootKey;
                    returnCollection.Add(clonedUIElement);
                }
                else
                {
                    returnCollection.Add(uiElement);
                }
            }

            return returnCollection;
        }

        /// <summary>
        /// Render tree.
        /// </summary>
        /// <param name="uiElements"></param>
        /// <param name="parentNode"></param>
        private void RenderTree(NavigationUIItemCollection uiElements, UltraTreeNode parentNode)
        {
            var parentId = parentNode.Key;

            // Every element needs a non-null ParentUIElementId here, because Equals is called on
            // it.
            foreach (var uiElement in uiElements.Where(f => f.ParentUIElementId.Equals(parentId, StringComparison.OrdinalIgnoreCase)))
            {
                // An element whose feature is not licensed is skipped together with its whole
                // subtree, since recursion happens only inside this branch.
                if (string.IsNullOrEmpty(uiElement.Feature) || StaticApp.App.FeatureManager.IsFeatureLicensed(uiElement.Feature))
                {
                    var node = new UltraTreeNode(uiElement.UIElementId, uiElement.Text);

                    // -1 marks an element without its own image.
                    if (uiElement.ImageCollapsed != -1)
                    {
                        node.Override.NodeAppearance.Image = ImageList.Images[uiElement.ImageCollapsed];
                    }
                    else
                    {
                        node.Override.NodeAppearance.Image = ImageList.Images[_unknownNodeImage];
                    }

                    // Only these element nodes get checkboxes; the three fixed nodes keep the
                    // default style, so checking and unchecking never change them.
                    node.Override.NodeStyle = NodeStyle.CheckBox;
                    parentNode.Nodes.Add(node);

                    // recurse
                    RenderTree(uiElements, node);
                }
            }
        }

        /// <summary>
        /// Select all
        /// </summary>
        public void SelectAll()
        {
            try
            {
                BeginUpdate();

                foreach (var node in Nodes)
                {
                    // Each top-level subtree is walked depth first.
                    RenderSelectTree(node, true);
                }
            }
            finally
            {
                EndUpdate();
            }

            Update();
        }

        /// <summary>
        /// Walks the subtree rooted at node and sets the checked state of every checkbox-styled
        /// node to select; other nodes are left as they are but their children are still visited.
        /// </summary>
        private void RenderSelectTree(UltraTreeNode node, bool select)
        {
            // if checkbox - set the select
            if (node.Override.NodeStyle == NodeStyle.CheckBox)
            {
                if (select)
                {
                    node.CheckedState = CheckState.Checked;
                }
                else
                {
                    node.CheckedState = CheckState.Unchecked;
                }
            }

            // recurse
            foreach (var childNode in node.Nodes)
            {
                RenderSelectTree(childNode, select);
            }
        }

        /// <summary>
        /// Unselect all
        /// </summary>
        public void UnselectAll()
        {
            try
            {
                BeginUpdate();

                // Same walk as SelectAll, clearing instead of setting the checks.
                foreach (var node in Nodes)
                {
                    RenderSelectTree(node, false);
                }
            }
            finally
            {
                EndUpdate();
            }

            Update();
        }

        /// <summary>
        /// Check the node with the key
        /// </summary>
        /// <param name="uiElementId"></param>
        public void CheckNode(string uiElementId)
        {
            // A details copy has its own key (the id followed by Details), so only the node whose
            // key matches is checked.
            var node = GetNodeByKey(uiElementId);

            // An unknown id is silently ignored.
            if (node == null)
            {
                return;
            }

            node.CheckedState = CheckState.Checked;
        }

        /// <summary>
        /// Uncheck the node with the key
        /// </summary>
        /// <param name="uiElementId"></param>
        public void UncheckNode(string uiElementId)
        {
            // As with CheckNode, a missing id leaves the tree unchanged.
            var node = GetNodeByKey(uiElementId);

            if (node == null)
            {
                return;
            }

            node.CheckedState = CheckState.Unchecked;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, not during finalization.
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
            var override1 = new Override();
            var treeSortComparer1 = new TreeSortComparer();

            ((ISupportInitialize)(this)).BeginInit();
            SuspendLayout();
            // 
            // Override
            // 
            override1.Sort = SortType.Ascending;
            override1.SortComparer = treeSortComparer1;
            Override = override1;

            ScrollBounds = ScrollBounds.ScrollToLastItem;

            ((ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
