/*
 * A user control wrapping a LoadAndGrowTreeView of views that adds in-place renaming of items and
 * passes through the inner tree's events and properties. Edit state lives in attached properties
 * on each TreeViewItemData. TextInEditMode is the requested state, and the read-only
 * IsTextInEditMode is recomputed from that request and IsLabelEditAllowed whenever either changes.
 * The text box handlers write the edited text back to the item's Header on focus loss, clear edit
 * mode and raise AfterTextEditingEvent with a flag telling whether the text stayed the same.
 * Double-clicks are forwarded only when the selected workroom's workspace is in setup mode.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using Application = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    public partial class ViewsPanelTreeView : UserControl
    {
        #region Private fields

        internal delegate void BeforeTextEditingHandler(object sender);
        internal delegate void AfterTextEditingHandler(object sender, AfterTextEditingEventArgs args);
        public delegate void ItemDoubleClickedEventHandler(object sender, ItemDoubleClickedArgs e);

        #endregion

        #region Text editing

        #region Attached properties

        /// <summary>
        /// The writable request to edit an item's label; it takes effect through IsTextInEditMode
        /// only when editing is also allowed.
        /// </summary>
        public static readonly DependencyProperty TextInEditModeProperty =
            DependencyProperty.RegisterAttached("TextInEditMode", typeof(bool), typeof(ViewsPanelTreeView),
                        new FrameworkPropertyMetadata(false, TextInEditModeChangedCallback));

        /// <summary>
        /// Kept private so only UpdateIsTextInEditMode can set the derived value; bindings read it
        /// through the public IsTextInEditModeProperty.
        /// </summary>
        private static readonly DependencyPropertyKey IsTextInEditModePropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("IsTextInEditMode", typeof(bool), typeof(ViewsPanelTreeView),
                new PropertyMetadata(false));

        public static readonly DependencyProperty IsTextInEditModeProperty = IsTextInEditModePropertyKey.DependencyProperty;

        /// <summary>
        /// Defaults to true and inherits through the element tree, so a value set on this control
        /// reaches descendants that do not set their own.
        /// </summary>
        public static readonly DependencyProperty IsLabelEditAllowedProperty =
            DependencyProperty.RegisterAttached("IsLabelEditAllowed", typeof(bool), typeof(ViewsPanelTreeView),
                        new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits, IsLabelEditAllowedChangedCallback));

        public static bool GetTextInEditMode(DependencyObject depObj)
        {
            return (bool)depObj.GetValue(TextInEditModeProperty);
        }

        public static void SetTextInEditMode(DependencyObject depObj, bool value)
        {
            depObj.SetValue(TextInEditModeProperty, value);
        }

        private static void TextInEditModeChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpdateIsTextInEditMode(d);
        }

        public static bool GetIsTextInEditMode(DependencyObject taggedObject)
        {
            return (bool)taggedObject.GetValue(IsTextInEditModeProperty);
        }

        private static void UpdateIsTextInEditMode(DependencyObject taggedObject)
        {
            // Example: TextInEditMode true with IsLabelEditAllowed false gives false; only when
            // both are true is the result true.
            taggedObject.SetValue(IsTextInEditModePropertyKey, GetIsLabelEditAllowed(taggedObject) && GetTextInEditMode(taggedObject));
        }

        public static bool GetIsLabelEditAllowed(DependencyObject depObj)
        {
            return (bool)depObj.GetValue(IsLabelEditAllowedProperty);
        }

        public static void SetIsLabelEditAllowed(DependencyObject depObj, bool value)
        {
            depObj.SetValue(IsLabelEditAllowedProperty, value);
        }

        private static void IsLabelEditAllowedChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UpdateIsTextInEditMode(d);
        }

        public bool IsLabelEditAllowed
        {
            get { return GetIsLabelEditAllowed(this); }
            set { SetIsLabelEditAllowed(this, value); }
        }

        #endregion
        #region IsTextInEditMode change handling

        private void TextBox_GotFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Stops the tree from starting a drag while the user selects text with the mouse
            // inside the edit box.
            _viewsTreeView.IgnoreMouseDrag = true;
        }
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var eArgs = e as KeyboardFocusChangedEventArgs;

            // When focus moves to the text box's context menu, for example to paste, editing
            // continues instead of being committed.
            if (sender is TextBox textbox && !IsFocusGoesToEditContextMenu(eArgs.NewFocus, textbox))
            {
                if (textbox.DataContext is TreeViewItemData container && GetIsTextInEditMode(container))
                {
                    // Unchanged text counts as cancelled. For example, Escape restores the old
                    // header before focus leaves, so the edit ends as cancelled.
                    bool editCanceled = (string)container.Header == textbox.Text;
                    container.Header = textbox.Text;
                    StopTextEditing(textbox, container, editCanceled);
                }
            }

            // Restored on every focus loss, whether or not an edit was committed.
            _viewsTreeView.IgnoreMouseDrag = false;
        }

        private bool IsFocusGoesToEditContextMenu(IInputElement newFocus, FrameworkElement editControl)
        {
            if (editControl.ContextMenu == null)
            {
                // With no menu of its own, the box shows WPF's built-in editor menu, which is
                // recognized here by its full type name.
                return newFocus != null && newFocus.GetType().FullName == "System.Windows.Documents.TextEditorContextMenu+EditorContextMenu";
            }
            return editControl.ContextMenu == newFocus;
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (!(sender is TextBox textbox))
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Return:
                case Key.Escape:
                    // Return and Escape end editing only by moving focus to the owning
                    // TreeViewItem; the commit itself then happens in TextBox_LostFocus.
                    if (textbox.DataContext is TreeViewItemData container && GetTextInEditMode(container))
                    {
                        if (e.Key == Key.Escape)
                        {
                            // Putting the original header back makes TextBox_LostFocus see equal
                            // text and report the edit as cancelled.
                            textbox.Text = (string)container.Header;
                        }
                        global::VideoOS.Platform.UI.Extensions.DependencyObjectExtensions.FindAncestor<TreeViewItem>(textbox).Focus();
                    }
                    break;


                case Key.Multiply:
                    // fall through
                case Key.Subtract:

                    // Marking the key handled keeps it from being processed further as a key. The
                    // matching character is instead typed into the box by raising a TextInput
                    // event.
                    e.Handled = true;  // no translation for these keys, handled separately

                    string str = e.Key == Key.Multiply ? "*" : "-";
                    TextComposition text = new TextComposition(InputManager.Current, textbox, str);
                    textbox.RaiseEvent(new TextCompositionEventArgs(Keyboard.PrimaryDevice, text) { RoutedEvent = TextCompositionManager.TextInputEvent });
                    break;
            }
        }


        private void StopTextEditing(TextBox textbox, TreeViewItemData data, bool editCanceled)
        {
            if (data != null)
            {
                // Edit mode is cleared before the event is raised, so handlers already see the
                // item out of edit mode.
                SetTextInEditMode(data, false);
                FireAfterTextEditingEvent(textbox, data, editCanceled);
            }
        }

        public ViewsPanelTreeView()
        {
            InitializeComponent();
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
        }
        #endregion
        #endregion

        #region Public events

        /// <summary>
        /// Add and remove go straight to the inner tree, so handlers are stored there, not on this
        /// control.
        /// </summary>
        internal event LoadAndGrowTreeView.ItemHasBeenExpandedHandler ItemHasBeenExpandedSynchronousEvent
        {
            add { _viewsTreeView.ItemHasBeenExpandedSynchronousEvent += value; }
            remove { _viewsTreeView.ItemHasBeenExpandedSynchronousEvent -= value; }
        }

        internal event RoutedPropertyChangedEventHandler<object> SelectedItemChanged
        {
            add { _viewsTreeView.SelectedItemChanged += value; }
            remove { _viewsTreeView.SelectedItemChanged -= value; }
        }

        internal event LoadAndGrowTreeView.SelectedItemsDraggedHandler SelectedItemsDraggedEvent
        {
            add { _viewsTreeView.SelectedItemsDraggedEvent += value; }
            remove { _viewsTreeView.SelectedItemsDraggedEvent -= value; }
        }

        internal event BeforeTextEditingHandler BeforeTextEditingEvent;
        private void FireBeforeTextEditingEvent(object sender)
        {
            if (BeforeTextEditingEvent != null)
            {
                BeforeTextEditingEvent(sender);
            }
        }

        internal event AfterTextEditingHandler AfterTextEditingEvent;
        private void FireAfterTextEditingEvent(object sender, TreeViewItemData editedNode, bool editCanceled)
        {
            if (AfterTextEditingEvent != null)
            {
                AfterTextEditingEvent(sender, new AfterTextEditingEventArgs(editedNode, editCanceled));
            }
        }

        public event ItemDoubleClickedEventHandler ItemDoubleClickedEvent;

        #endregion

        #region Public properties

        public IEnumerable ItemsSource
        {
            get { return _viewsTreeView.ItemsSource; }
            set { _viewsTreeView.ItemsSource = value; }
        }

        public object SelectedItem
        {
            get { return _viewsTreeView.SelectedItem; }
        }

        public TreeViewItem SelectedTreeViewItem
        {
            get { return _viewsTreeView.SelectedTreeViewItem; }
        }

        internal LoadAndGrowTreeView GrowingTreeView
        {
            get { return _viewsTreeView; }
        }

        #endregion

        #region Own TreeView Event Handlers

        private void _viewsTreeView_OnItemDoubleClickedEvent(object sender, ItemDoubleClickedArgs args)
        {
            ITabWorkroom workroom = Application.ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WorkroomController.SelectedWorkroom;

            // Double-clicks on no item, or outside setup mode, are dropped.
            if (args.Item != null && workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup)
            {
                OnItemDoubleClickedEvent(args);
                return;
            }
        }

        protected virtual void OnItemDoubleClickedEvent(ItemDoubleClickedArgs args)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // subscriber list, even if a handler is removed in between.
            ItemDoubleClickedEventHandler temp = ItemDoubleClickedEvent;
            if (temp != null)
            {
                temp(this, args);
            }
        }

        #endregion Own TreeView Event Handlers
    }

    /// <summary>
    /// Carries the edited node, and whether the edit counted as cancelled because its text was
    /// unchanged, to AfterTextEditingEvent subscribers.
    /// </summary>
    internal class AfterTextEditingEventArgs : System.EventArgs
    {
        private TreeViewItemData _editedNode;
        private bool _editCanceled;

        internal bool EditCanceled
        {
            get { return _editCanceled; }
        }

        internal TreeViewItemData EditedNode
        {
            get { return _editedNode; }
        }

        internal AfterTextEditingEventArgs(TreeViewItemData editedNode, bool editCanceled)
        {
            _editedNode = editedNode;
            _editCanceled = editCanceled;
        }
    }
}
