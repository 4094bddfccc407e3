using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.UI.Common.WPF.Utils.Images;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.UI.Util;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Interaction logic for SystemPanelTreeView.xaml
    /// </summary>
    public partial class SystemPanelTreeView : UserControl
    {
        internal delegate void BeforeTextEditingHandler(object sender);
        internal delegate void AfterTextEditingHandler(object sender, AfterTextEditingEventArgs args);
        internal event BeforeTextEditingHandler BeforeTextEditingEvent;
        private void FireBeforeTextEditingEvent(object sender)
        {
            if (BeforeTextEditingEvent != null)
                BeforeTextEditingEvent(sender);
        }
        internal event AfterTextEditingHandler AfterTextEditingEvent;
        /// <summary>
        /// Handlers receive the TextBox as sender, along with the edited node and whether the edit
        /// was cancelled.
        /// </summary>
        private void FireAfterTextEditingEvent(object sender, TreeViewItemData editedNode, bool editCanceled)
        {
            if (AfterTextEditingEvent != null)
                AfterTextEditingEvent(sender, new AfterTextEditingEventArgs(editedNode, editCanceled));
        }

        #region Private Members / Properties

        internal VideoOS.UI.Common.WPF.LoadAndGrowTreeView.LoadAndGrowTreeView GrowingTreeView
        {
            get { return this._growingTreeView; }
        }
        /// <summary>
        /// These images are static, so each new instance overwrites them for every instance.
        /// TryFindResource gives null for a missing key, so any of them may be null.
        /// </summary>
        internal static ImageSource TreeImageCamera;
        internal static ImageSource TreeImageMicrophone;
        internal static ImageSource TreeImageSpeaker;
        internal static ImageSource TreeImageLPR;
        internal static ImageSource TreeImageGroup;
        internal static ImageSource TreeImageServerConnected;
        internal static ImageSource TreeImageServerDisconnected;
        #endregion

        #region Public Methods / Constructor
        public SystemPanelTreeView()
        {
            InitializeComponent();
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);
            TreeImageCamera = TryFindResource("ScTreeCameraImage") as ImageSource;
            TreeImageMicrophone = TryFindResource("ScTreeMicrophoneImage") as ImageSource;
            TreeImageSpeaker = TryFindResource("ScTreeSpeakerImage") as ImageSource;
            TreeImageLPR = TryFindResource("ScTreeLPRVideoSourceImage") as ImageSource;
            TreeImageServerConnected = TryFindResource("ScTreeServerSiteImage") as ImageSource;
            TreeImageServerDisconnected = TryFindResource("ScTreeServerSiteErrorImage") as ImageSource;
            TreeImageGroup = TryFindResource("ScTreeGroupImage") as ImageSource;
            // Enforce software rendering since the hardware renderer of WPF causes a performance issue on machines without
            // good hardware rendering support as the WPF hardware renderer uses multiple threads and uses a lot of context switches.
            // Also casting of events fires a mouse move events which cause repeated loads of child nodes
            Loaded += (a, b) =>
                {
                    // The presentation source exists only once the control sits in a window, which
                    // is why this runs on Loaded and not in the constructor. Either lookup can
                    // come back null. RenderMode is set on the window's HwndTarget, so it affects
                    // everything in that window, not only this tree.
                    System.Windows.PresentationSource ps = System.Windows.PresentationSource.FromVisual(this);
                    if (ps != null)
                    {
                        System.Windows.Interop.HwndTarget hwndTarget = ps.CompositionTarget as System.Windows.Interop.HwndTarget;
                        if (hwndTarget != null)
                            hwndTarget.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
                    }
                };
        }

        #endregion

        #region Edit Tree Node

        // Using a DependencyProperty as the backing store for TextInEditMode.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextInEditModeProperty =
            DependencyProperty.RegisterAttached("TextInEditMode", typeof(bool), typeof(SystemPanelTreeView), new PropertyMetadata(false));
        /// <summary>
        /// This is an attached property so it can be stored on TreeViewItemData nodes. It defaults
        /// to false, meaning not editing.
        /// </summary>
        public static bool GetTextInEditMode(DependencyObject depObj)
        {
            return (bool)depObj.GetValue(TextInEditModeProperty);
        }
        public static void SetTextInEditMode(DependencyObject depObj, bool value)
        {
            depObj.SetValue(TextInEditModeProperty, value);
        }

        // Using a DependencyProperty as the backing store for IsLabelEditAllowed.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsLabelEditAllowedProperty =
            DependencyProperty.Register("IsLabelEditAllowed", typeof(bool), typeof(SystemPanelTreeView), new PropertyMetadata(true));
        /// <summary>
        /// This defaults to true, so label editing is allowed unless it is turned off.
        /// </summary>
        public static bool GetIsLabelEditAllowed(DependencyObject depObj)
        {
            return (bool)depObj.GetValue(IsLabelEditAllowedProperty);
        }
        public static void SetIsLabelEditAllowed(DependencyObject depObj, bool value)
        {
            depObj.SetValue(IsLabelEditAllowedProperty, value);
        }


        /// <summary>
        /// Handles a "lost focus" event to take care of terminating edit mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox box = sender as TextBox;
            // Losing focus commits the edit. It never cancels it.
            if (box != null)
            {
                TreeViewItemData data = box.DataContext as TreeViewItemData;
                // Only a node still in edit mode is stopped. An edit already ended by a key then
                // does not report a second time when focus leaves afterwards.
                if (data != null && GetTextInEditMode(data))
                    StopTextEditing(box, data, false);
            }
        }

        private void StopTextEditing(TextBox box, TreeViewItemData data, bool editCanceled)
        {
            if (data != null)
            {
                // Edit mode is cleared before notifying. If a handler moves focus, the resulting
                // LostKeyboardFocus finds the node no longer editing and does nothing.
                SetTextInEditMode(data, false);
                // On text editing done notification
                FireAfterTextEditingEvent(box, data, editCanceled);
            }
        }

        /// <summary>
        /// Handles a key down event to take care of confirming / cancelling text input.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape cancels, while Return commits. Key.Return and Key.Enter are the same value.
            if (e.Key == Key.Escape || e.Key == Key.Return || e.Key == Key.Enter)
            {
                TextBox box = sender as TextBox;
                if (box != null)
                {
                    TreeViewItemData data = box.DataContext as TreeViewItemData;
                    if (data != null && GetTextInEditMode(data))
                        StopTextEditing(box, data, e.Key == Key.Escape);
                }
            }
        }

        /// <summary>
        /// Handles a focus event to take care of selecting all text on focus (otherwise first characters will not be selected).
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box != null)
                box.SelectAll();
        }

        #endregion
    }
}
