/*
 * Implements a WPF tree view user control whose node labels can be renamed in place. Editing state
 * lives in attached properties on each node's TreeViewItemData. TextInEditMode is the request,
 * IsLabelEditAllowed is an inheritable permission, and the read-only IsTextInEditMode is
 * recomputed as their AND whenever either changes. The inline TextBox handlers end an edit by
 * moving focus away. The lost-focus handler then writes the text into the node's Header, and
 * StopTextEditing clears the mode and raises AfterTextEditingEvent.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Carries the outcome of an inline rename to AfterTextEditingEvent subscribers; both values
    /// are fixed at construction and exposed read-only.
    /// </summary>
    internal class AfterTextEditingEventArgs : System.EventArgs
    {
        private TreeViewItemData _editedNode;
        /// <summary>
        /// True when the committed text was identical to the Header it replaced, which covers
        /// Escape and an Enter with no change.
        /// </summary>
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

    public partial class ViewsPanelTreeView : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Attached request flag that turns a node's label editor on; it defaults to false and any
        /// change recomputes IsTextInEditMode.
        /// </summary>
        public static readonly System.Windows.DependencyProperty TextInEditModeProperty =
            DependencyProperty.RegisterAttached("TextInEditMode", typeof(bool), typeof(ViewsPanelTreeView),
                new FrameworkPropertyMetadata(false, TextInEditModeChangedCallback));

        /// <summary>
        /// Only this class holds the key, so outside code can read IsTextInEditMode but cannot set
        /// it directly.
        /// </summary>
        private static readonly System.Windows.DependencyPropertyKey IsTextInEditModePropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("IsTextInEditMode", typeof(bool),
                typeof(ViewsPanelTreeView),  new System.Windows.PropertyMetadata(false));

        public static readonly System.Windows.DependencyProperty IsTextInEditModeProperty = 
            IsTextInEditModePropertyKey.DependencyProperty;

        /// <summary>
        /// Defaults to true and is inherited down the element tree, so false on an ancestor reaches
        /// elements below it; any change recomputes IsTextInEditMode.
        /// </summary>
        public static readonly System.Windows.DependencyProperty IsLabelEditAllowedProperty =
            System.Windows.DependencyProperty.RegisterAttached
                ("IsLabelEditAllowed", typeof(bool), typeof(ViewsPanelTreeView),
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits,
                    IsLabelEditAllowedChangedCallback));

        internal delegate void BeforeTextEditingHandler(System.Object sender);
        internal event BeforeTextEditingHandler BeforeTextEditingEvent;
        private void FireBeforeTextEditingEvent(System.Object sender)
        {
            // Copying the delegate to a local first keeps a handler removed between the null check
            // and the call from causing a null invocation.
            BeforeTextEditingHandler handler = BeforeTextEditingEvent;
            if (handler != null)
            {
                handler(sender);
            }
        }

        internal delegate void AfterTextEditingHandler(System.Object sender,
            AfterTextEditingEventArgs args);
        internal event AfterTextEditingHandler AfterTextEditingEvent;
        private void FireAfterTextEditingEvent(System.Object sender, TreeViewItemData editedNode,
            bool editCanceled)
        {
            AfterTextEditingHandler handler = AfterTextEditingEvent;
            if (handler != null)
            {
                handler(sender, new AfterTextEditingEventArgs(editedNode, editCanceled));
            }
        }

        /// <description>Gets TextInEditMode dependency property</description>
        public static bool GetTextInEditMode(System.Windows.DependencyObject depObj)
        {
            return (bool)depObj.GetValue(TextInEditModeProperty);
        }

        /// <description>Sets TextInEditMode dependency property</description>
        public static void SetTextInEditMode(System.Windows.DependencyObject depObj, bool value)
        {
            depObj.SetValue(TextInEditModeProperty, value);
        }

        /// <description>Callback for TextInEditMode property changed</description>
        private static void TextInEditModeChangedCallback(System.Windows.DependencyObject d,
            System.Windows.DependencyPropertyChangedEventArgs e)
        {
            UpdateIsTextInEditMode(d);
        }


        public static bool GetIsTextInEditMode(System.Windows.DependencyObject taggedObject)
        {
            return ((bool)(taggedObject.GetValue(IsTextInEditModeProperty)));
        }

        /// <summary>
        /// Derives the effective edit state, which is true only when both TextInEditMode and
        /// IsLabelEditAllowed are true; for example, TextInEditMode true with IsLabelEditAllowed
        /// false stores false.
        /// </summary>
        private static void UpdateIsTextInEditMode(System.Windows.DependencyObject taggedObject)
        {
            taggedObject.SetValue(IsTextInEditModePropertyKey , GetIsLabelEditAllowed(taggedObject) && GetTextInEditMode(taggedObject));
        }

        public static bool GetIsLabelEditAllowed(System.Windows.DependencyObject depObj)
        {
            return ((bool)(depObj.GetValue(IsLabelEditAllowedProperty)));
        }

        public static void SetIsLabelEditAllowed(System.Windows.DependencyObject depObj, bool value)
        {
            depObj.SetValue(IsLabelEditAllowedProperty, value);
        }

        /// <description>Callback for IsLabelEditAllowed property changed</description>
        private static void IsLabelEditAllowedChangedCallback(System.Windows.DependencyObject d,
            System.Windows.DependencyPropertyChangedEventArgs e)
        {
            UpdateIsTextInEditMode(d);
        }

        /// <summary>
        /// Instance wrapper over the attached property, so a value set on this control is what
        /// elements inheriting from it see.
        /// </summary>
        public bool IsLabelEditAllowed
        {
            get { return GetIsLabelEditAllowed(this); }
            set { SetIsLabelEditAllowed(this, value); }
        }

        /// <summary>
        /// Exposes the tree declared in the XAML markup to code outside this control.
        /// </summary>
        internal LoadAndGrowTreeView GrowingTreeView
        {
            get { return _viewsTreeView; }
        }

        public ViewsPanelTreeView()
        {
            InitializeComponent();

            Application.ControllerManager.ThemeController.AddWpfControl(this, true);

            // ===========Workaround for WPF-bug!===============
            // WPF-markup (<odd>xml) trigger does not work as expected when using a 
            // ContexMenue attached to a control
            // 
            // Solved by Using Software rendering of graphics in the control
            // This cause current WPF-graphic rendering in the control to be parsed
            // through software instead of through hardware acceleration
            // Should not have any significant impact on performance or behavior
            this.Loaded += (a, b) =>
            {
                // PresentationSource is null until the control sits in a presented window, and the
                // composition target is an HwndTarget only for a window-handle host, so in other
                // cases nothing changes.
                PresentationSource source = PresentationSource.FromVisual(this);
                if (source != null)
                {
                    var target = source.CompositionTarget as System.Windows.Interop.HwndTarget;
                    if (target != null)
                    {
                        // RenderMode belongs to the HwndTarget, so this switches the whole hosting
                        // window to software rendering, and it is set again on every Loaded.
                        target.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
                    }
                }
            };
        }


        // The only reason to have a textbox lost focus event is to support that user
        // by clicking away has entered a string for editing
        void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            if (textbox != null)
            {
                // Only a TextBox bound to a node currently in effective edit mode is committed;
                // once StopTextEditing clears the flag, a later focus loss does nothing.
                TreeViewItemData data = textbox.DataContext as TreeViewItemData;
                if (data != null &&
                    GetIsTextInEditMode(data))
                {
                    // Compared before Header is overwritten, so identical text, such as the text
                    // Escape restores, is reported as a canceled edit.
                    bool editCanceled = (string)data.Header == textbox.Text;

                    // Header is updated before the event is raised so AfterTextEditingEvent
                    // handlers see the new label.
                    data.Header = textbox.Text;
                    StopTextEditing(textbox, data, editCanceled);
                }
            }
        }

        /// <summary>
        /// Escape, Enter and Return do not commit here; they move focus to the enclosing
        /// TreeViewItem, and the resulting focus loss lets TextBox_LostFocus do the commit.
        /// </summary>
        void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape ||
                e.Key == Key.Enter ||
                e.Key == Key.Return)
            {
                TextBox textbox = sender as TextBox;
                if (textbox != null)
                {
                    TreeViewItemData data = textbox.DataContext as TreeViewItemData;
                    if (data != null &&
                        GetTextInEditMode(data))
                    {
                        // Restoring the Header text makes the later comparison in
                        // TextBox_LostFocus equal, so the edit ends as canceled with the label
                        // unchanged.
                        if (e.Key == Key.Escape)
                        {
                            // Revert to original text
                            ((TextBox)sender).Text = (string)data.Header;
                        }

                        // Walks up the visual tree to the item that holds this editor; if no
                        // parent item is found, focus stays put and editing continues.
                        TreeViewItem item = textbox.GetVisualParent<TreeViewItem>() as TreeViewItem;
                        if (item != null)
                        {
                            item.Focus();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the request flag first, which through the change callback also clears
        /// IsTextInEditMode, then notifies subscribers; a null node skips both steps.
        /// </summary>
        private void StopTextEditing(TextBox textbox, TreeViewItemData data, bool editCanceled)
        {
            if (data != null)
            {
                SetTextInEditMode(data, false);

                FireAfterTextEditingEvent(textbox, data, editCanceled);
            }
        }
    }
}
