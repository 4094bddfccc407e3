/*
 * Wraps a LoadAndGrowTreeView, remembers the tree item selected last, and lets callers mark the
 * current selection as good or bad. A bad item is flagged through the tree's invalid-selection
 * setting until a different item gets selected. It also records which nodes are expanded as a set
 * of ids, which LoadTreeState can later replay over the same kind of hierarchy. The constructor
 * wires up the selection handler and registers the tree with the theme controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// Interaction logic for PaneTreeView.xaml
    /// </summary>
    public partial class PaneTreeView : UserControl
    {
        private bool _isGoodSelection;
        private TreeViewItem _badSelectedItem;

        internal LoadAndGrowTreeView GrowingTree { get { return _growingTree; } }
        internal TreeViewItem LastSelectedItem { get; set; }

        /// <summary>
        /// Set only when IsGoodSelection becomes true, so it keeps its earlier value after the
        /// selection is marked bad.
        /// </summary>
        internal TreeViewItemData SelectedGoodItem { get; private set; }

        internal bool IsGoodSelection
        {
            get { return _isGoodSelection; }
            // True captures the tree's selected item, or null if it is not a TreeViewItemData;
            // false marks LastSelectedItem as the bad item and colours it.
            set
            {
                _isGoodSelection = value;
                if (value)
                {
                    if (_growingTree != null)
                        SelectedGoodItem = _growingTree.SelectedItem as TreeViewItemData;
                }
                else
                {
                    _badSelectedItem = LastSelectedItem;
                    SetBadItemColor();
                }
            }
        }

        /// <summary>
        /// Adds the id of each expanded node whose identifier is a configuration item, video wall
        /// or group. It recurses only below expanded nodes, so expanded children inside a collapsed
        /// parent are not recorded. Every element must be a TreeViewItemData because the foreach
        /// casts it, and result must already exist.
        /// </summary>
        internal void SaveTreeState(IEnumerable items, ref HashSet<object> result)
        {
            if (items != null)
            {
                foreach (TreeViewItemData item in items)
                {
                    if (item.IsExpanded)
                    {
                        object identifier = item.Identifier;
                        if (identifier is ConfigurationItemBase)
                        {
                            result.Add(((ConfigurationItemBase)identifier).Id);
                        }
                        else if (identifier is VideoOS.RemoteClient.Data.VideoWall.VideoWall)
                        {
                            result.Add(((VideoOS.RemoteClient.Data.VideoWall.VideoWall)identifier).Id);
                        }
                        else if (identifier is VideoOS.Shared.ServerAPI.Group)
                        {
                            result.Add(((VideoOS.Shared.ServerAPI.Group)identifier).GroupId);
                        }
                        SaveTreeState(item.SubItems, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Expands nodes whose id is in the saved set and recurses only into those, so a child is
        /// restored only if every ancestor was saved too.
        /// </summary>
        internal void LoadTreeState(IEnumerable items, HashSet<object> state)
        {
            if (items != null && state != null)
            {
                foreach (TreeViewItemData item in items)
                {
                    object identifier = item.Identifier;
                    // Guid.Empty stands for an unrecognised identifier, and such a node is neither
                    // expanded nor descended into.
                    Guid id = Guid.Empty;
                    if (identifier is ConfigurationItemBase)
                    {
                        id = ((ConfigurationItemBase)identifier).Id;
                    }
                    else if (identifier is VideoOS.RemoteClient.Data.VideoWall.VideoWall)
                    {
                        id = ((VideoOS.RemoteClient.Data.VideoWall.VideoWall)identifier).Id;
                    }
                    else if (identifier is VideoOS.Shared.ServerAPI.Group)
                    {
                        id = ((VideoOS.Shared.ServerAPI.Group)identifier).GroupId;
                    }

                    if (id != Guid.Empty && state.Contains(id))
                    {
                        item.IsExpanded = true;
                        LoadTreeState(item.SubItems, state);
                    }
                }
            }
        }

        public PaneTreeView()
        {
            InitializeComponent();
            // Handling at tree level catches the Selected event that bubbles up from any item
            // inside it.
            _growingTree.AddHandler(TreeViewItem.SelectedEvent, new RoutedEventHandler(TreeViewItem_Selected));
            Application.ControllerManager.ThemeController.AddWpfControl(_growingTree, false);
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs args)
        {
            TreeViewItem selectingItem = args.OriginalSource as TreeViewItem;
            // Selecting a different item clears the old bad flag; reselecting the same item leaves
            // it set.
            if(selectingItem != LastSelectedItem)
                ResetBadItemColor();
            LastSelectedItem = selectingItem;
        }

        private void SetBadItemColor()
        {
            if (_badSelectedItem != null)
                LoadAndGrowTreeView.SetIsInvalidSelection(_badSelectedItem, true);
        }
        private void ResetBadItemColor()
        {
            if (_badSelectedItem != null)
            {
                LoadAndGrowTreeView.SetIsInvalidSelection(_badSelectedItem, false);
                _badSelectedItem = null;
            }
        }
    }
}
