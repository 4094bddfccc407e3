namespace VideoOS.RemoteClient.Application.UI.Common.SelectionTree
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
    using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

    /// <summary>
    /// Interaction logic for SelectionTreeView.xaml
    /// </summary>
    public partial class SelectionTreeView
    {
        /// <summary>
        /// Remembers the last item reported so that a repeated SelectedItemChanged for the same
        /// item is not passed on to listeners a second time.
        /// </summary>
        private object _lastSelectedItem;

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        public SelectionTreeViewModel ViewModel { get; set; }

        /// <summary>
        /// Occurs when [selected item changed].
        /// </summary>
        public event RoutedPropertyChangedEventHandler<object> SelectedItemChanged;

        /// <summary>
        /// Occurs when [check box checked].
        /// </summary>
        public event System.EventHandler<SelectionItemEventArgs> CheckBoxChecked;

        /// <summary>
        /// Occurs when [check box unchecked].
        /// </summary>
        public event System.EventHandler<SelectionItemEventArgs> CheckBoxUnchecked;

        /// <summary>
        /// Gets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public object SelectedItem
        {
            get { return _selectionTree.SelectedItem; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionTreeView"/> class.
        /// </summary>
        public SelectionTreeView()
        {
            InitializeComponent();
            // The tree loads children lazily; this handler supplies a node's subitems when it is
            // expanded. Shutdown detaches it again.
            _selectionTree.ItemHasBeenExpandedSynchronousEvent += SelectionTree_ItemHasBeenExpandedSynchronousEvent;
        }

        /// <summary>
        /// Initializes the specified pre-selected items.
        /// </summary>
        /// <param name="preselectedItems">The pre-selected items.</param>
        /// <param name="validator">The validator.</param>
        /// <param name="controllerManager">The controller manager.</param>
        internal void Initialize(System.Collections.ObjectModel.Collection<SelectionItem> preselectedItems, 
                                 SelectionHelper validator, ControllerManager controllerManager)
        {
            // A new view model is created on every call, so calling Initialize twice discards the
            // earlier view model and its state.
            ViewModel = new SelectionTreeViewModel(controllerManager, validator);
            DataContext = ViewModel;

            // DataContext is set before the view model is initialized, so bindings are already
            // attached when the pre-selected items are loaded.
            ViewModel.Initialize(preselectedItems);
        }

        /// <summary>
        /// Shuts down the view.
        /// </summary>
        internal void Shutdown()
        {
            // Detaching the expansion handler lets the tree and this view be released
            // independently.
            _selectionTree.ItemHasBeenExpandedSynchronousEvent -= SelectionTree_ItemHasBeenExpandedSynchronousEvent;
        }

        #region Event handlers
        /// <summary>
        /// Select tree node changed.
        /// </summary>
        private void SelectionTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A null selection, such as when the selected node is removed, is never forwarded.
            // Re-selecting the same item is also not forwarded.
            if (_selectionTree != null && _selectionTree.SelectedItem != null && _selectionTree.SelectedItem != _lastSelectedItem)
            {
                _lastSelectedItem = _selectionTree.SelectedItem;

                // Copying the delegate to a local means an unsubscribe between the null check and
                // the call cannot cause a null call.
                RoutedPropertyChangedEventHandler<object> selectedItemChanged = SelectedItemChanged;

                if (selectedItemChanged != null)
                {
                    selectedItemChanged(this, e);
                }
            }
        }

        /// <summary>
        /// CheckBox in treeview has been unchecked
        /// </summary>
        private void TreeViewCheckBoxUnchecked(object sender, RoutedEventArgs e)
        {
            // Checkbox events can fire while templates are created, before Initialize has set a
            // view model; those events are ignored.
            if (ViewModel == null)
            {
                return;
            }

            CheckBox checkBox = sender as CheckBox;
            if (checkBox == null || checkBox.DataContext == null)
            {
                return;
            }

            SelectionTreeViewItemData itemData = checkBox.DataContext as SelectionTreeViewItemData;
            if (itemData == null)
            {
                return;
            }

            // The view model is updated before listeners are told, so handlers see the new check
            // state. Only items whose identifier is a SelectionItem are reported outward.
            ViewModel.HandleTreeViewCheckBoxUnchecked(itemData);

            SelectionItem selectionItem = itemData.Identifier as SelectionItem;

            if (selectionItem != null)
            {
                System.EventHandler<SelectionItemEventArgs> checkBoxUnchecked = CheckBoxUnchecked;
                if (checkBoxUnchecked != null)
                {
                    checkBoxUnchecked(this, new SelectionItemEventArgs(selectionItem));
                }
            }
        }

        /// <summary>
        /// CheckBox in treeview has been checked
        /// </summary>
        private void TreeViewCheckBoxChecked(object sender, RoutedEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            CheckBox checkBox = sender as CheckBox;
            if (checkBox == null || checkBox.DataContext == null)
            {
                return;
            }

            SelectionTreeViewItemData itemData = checkBox.DataContext as SelectionTreeViewItemData;
            if (itemData == null)
            {
                return;
            }

            // Same order as the unchecked case: view model first, then the CheckBoxChecked event,
            // and only for SelectionItem identifiers.
            ViewModel.HandleTreeViewCheckBoxChecked(itemData);

            SelectionItem selectionItem = itemData.Identifier as SelectionItem;

            if (selectionItem != null)
            {
                System.EventHandler<SelectionItemEventArgs> handler = CheckBoxChecked;
                if (handler != null)
                {
                    handler(this, new SelectionItemEventArgs(selectionItem));
                }
            }
        }

        /// <summary>
        /// Called when item has been expanded.
        /// </summary>
        private List<TreeViewItemData> SelectionTree_ItemHasBeenExpandedSynchronousEvent(object sender, ItemHasBeenExpandedSynchronousArgs args)
        {
            // On missing data or no view model, an empty list is returned rather than null, so the
            // tree gets no children.
            List<TreeViewItemData> subitems = new List<TreeViewItemData>();

            if (args == null || args.Data == null)
            {
                return subitems;
            }

            if (ViewModel == null)
            {
                return subitems;
            }

            return ViewModel.ExpandTreeNode(args.Data);
        }
        #endregion
    }
}
