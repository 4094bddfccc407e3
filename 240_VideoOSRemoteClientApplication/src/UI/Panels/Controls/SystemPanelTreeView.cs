/*
 * A user control that wraps a LoadAndGrowTreeView, exposing its items, selection and drag and
 * expand events by handing subscriptions straight to the wrapped tree. The first time any instance
 * raises Loaded, it looks up the tree icons from resources and stores them in static fields that
 * every instance shares. Label editing is tracked per node by the attached TextInEditMode flag on
 * each TreeViewItemData. The text box handlers end an edit on focus loss, Escape or Return. Ending
 * an edit clears that flag and raises AfterTextEditingEvent with the node and whether the edit was
 * canceled.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    public partial class SystemPanelTreeView : UserControl
    {
        /// <summary>
        /// These icons are shared by every instance and stay null until the first instance has
        /// raised Loaded, so code reading them must not run before that.
        /// </summary>
        internal static VideoOSIconSourceBase TreeImageCamera;
        internal static VideoOSIconSourceBase TreeImagePtzCamera;
        internal static VideoOSIconSourceBase TreeImageMicrophone;
        internal static VideoOSIconSourceBase TreeImageSpeaker;
        internal static VideoOSIconSourceBase TreeImageMetadata;
        internal static VideoOSIconSourceBase TreeImageGroup;
        internal static VideoOSIconSourceBase TreeImageServerConnected;
        internal static VideoOSIconSourceBase TreeImageServerDisconnected;

        /// <summary>
        /// This static flag makes the resource lookups run once for the type rather than once per
        /// control. It is never reset, so later instances reuse the icons found by the first one.
        /// </summary>
        internal static bool _areImagesLoaded = false;

        /// <summary>
        /// Gives callers in the assembly the wrapped tree itself, for members that are not
        /// forwarded below.
        /// </summary>
        internal LoadAndGrowTreeView GrowingTreeView
        {
            get { return _growingTreeView; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemPanelTreeView"/> class.
        /// </summary>
        public SystemPanelTreeView()
        {
            InitializeComponent();
            // The lookups run on Loaded, when the control sits in the element tree and resources
            // from its ancestors can be found as well as its own.
            Loaded += (s, e) =>
            {
                if (!_areImagesLoaded)
                {
                    // load all static images once (very costly operations)
                    TreeImageCamera =
                        new VideoOSIconBitmapSource
                        { BitmapSource = TryFindResource("ScTreeCameraImage") as BitmapImage };
                    TreeImagePtzCamera =
                        new VideoOSIconBitmapSource
                        { BitmapSource = TryFindResource("ScTreePTZCameraImage") as BitmapImage };
                    TreeImageMicrophone =
                        new VideoOSIconBitmapSource
                        { BitmapSource = TryFindResource("ScTreeMicrophoneImage") as BitmapImage };
                    TreeImageSpeaker = new VideoOSIconBitmapSource
                    { BitmapSource = TryFindResource("ScTreeSpeakerImage") as BitmapImage };
                    TreeImageMetadata =
                        new VideoOSIconBitmapSource
                        { BitmapSource = TryFindResource("ScTreeMetadataImage") as BitmapImage };
                    TreeImageServerConnected =
                        new VideoOSIconBitmapSource
                        { BitmapSource = TryFindResource("ScTreeServerSiteImage") as BitmapImage };
                    TreeImageServerDisconnected =
                        new VideoOSIconBitmapSource
                        { BitmapSource = TryFindResource("ScTreeServerSiteErrorImage") as BitmapImage };
                    TreeImageGroup = new VideoOSIconBitmapSource
                    { BitmapSource = TryFindResource("ScTreeGroupImage") as BitmapImage };
                    // Set only after all eight icons are assigned, so any later Loaded skips the
                    // whole block.
                    _areImagesLoaded = true;
                }
            };
        }

        #region after text editing events

        internal delegate void BeforeTextEditingHandler(object sender);

        internal event BeforeTextEditingHandler BeforeTextEditingEvent;

        private void FireBeforeTextEditingEvent(object sender)
        {
            if (BeforeTextEditingEvent != null)
            {
                BeforeTextEditingEvent(sender);
            }
        }

        internal delegate void AfterTextEditingHandler(object sender, AfterTextEditingEventArgs args);

        internal event AfterTextEditingHandler AfterTextEditingEvent;

        /// <summary>
        /// Wraps the edited node and the cancel flag in AfterTextEditingEventArgs. When no handler
        /// is attached, nothing is created or raised.
        /// </summary>
        private void FireAfterTextEditingEvent(
            object sender, TreeViewItemData editedNode, bool editCanceled)
        {
            if (AfterTextEditingEvent != null)
            {
                AfterTextEditingEvent(sender, new AfterTextEditingEventArgs(editedNode, editCanceled));
            }
        }

        #endregion after text editing events

        #region property TextInEditMode

        /// <summary>
        /// Identifies the
        /// <see cref="TextInEditModeProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextInEditModeProperty =
            DependencyProperty.RegisterAttached("TextInEditMode", typeof(bool), typeof(SystemPanelTreeView),
                new PropertyMetadata(false));

        /// <summary>
        /// The edit flag is stored on each TreeViewItemData rather than on the control, so each
        /// node records whether its own label is being edited. It defaults to false.
        /// </summary>
        public static bool GetTextInEditMode(DependencyObject depObj) { return (bool)depObj.GetValue(TextInEditModeProperty); }
        public static void SetTextInEditMode(DependencyObject depObj, bool value) { depObj.SetValue(TextInEditModeProperty, value); }

        /// <summary>
        /// Identifies the
        /// <see cref="IsLabelEditAllowedProperty"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsLabelEditAllowedProperty =
            DependencyProperty.Register("IsLabelEditAllowed", typeof(bool), typeof(SystemPanelTreeView),
        new PropertyMetadata(true));

        /// <summary>
        /// IsLabelEditAllowed defaults to true. These accessors read and write it on whichever
        /// DependencyObject is passed in.
        /// </summary>
        public static bool GetIsLabelEditAllowed(DependencyObject depObj) { return (bool)depObj.GetValue(IsLabelEditAllowedProperty); }
        public static void SetIsLabelEditAllowed(DependencyObject depObj, bool value) { depObj.SetValue(IsLabelEditAllowedProperty, value); }

        #endregion property TextInEditMode

        #region SelectedItemDragged property

        /// <summary>
        /// Forwarded events add and remove handlers directly on the wrapped tree, so the wrapped
        /// tree invokes them itself and this control never sees the calls.
        /// </summary>
        public event LoadAndGrowTreeView.SelectedItemsDraggedHandler SelectedItemsDraggedEvent
        {
            add
            {
                _growingTreeView.SelectedItemsDraggedEvent += value;
            }
            remove
            {
                _growingTreeView.SelectedItemsDraggedEvent -= value;
            }
        }

        #endregion SelectedItemDragged property

        #region expanded event

        public event LoadAndGrowTreeView.ItemHasBeenExpandedHandler ItemHasBeenExpandedSynchronousEvent
        {
            add
            {
                _growingTreeView.ItemHasBeenExpandedSynchronousEvent += value;
            }
            remove
            {
                _growingTreeView.ItemHasBeenExpandedSynchronousEvent -= value;
            }
        }

        #endregion expanded event

        #region selection changed

        public event RoutedPropertyChangedEventHandler<object> SelectedItemChanged
        {
            add
            {
                _growingTreeView.SelectedItemChanged += value;
            }
            remove
            {
                _growingTreeView.SelectedItemChanged -= value;
            }
        }

        #endregion selection changed

        #region properties to expose some fields of the new [Load&Grow+TreeView] object

        /// <summary>
        /// Assignments pass straight to the wrapped tree. As with any ItemsControl, Items cannot be
        /// modified directly while a source is set.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get
            {
                return _growingTreeView.ItemsSource;
            }
            set
            {
                _growingTreeView.ItemsSource = value;
            }
        }

        /// <summary>
        /// Returns the wrapped tree's own collection, so changes made through it affect that tree
        /// directly.
        /// </summary>
        public ItemCollection Items
        {
            get
            {
                return _growingTreeView.Items;
            }
        }

        public object SelectedItem
        {
            get
            {
                return _growingTreeView.SelectedItem;
            }
        }
        #endregion

        #region edit text

        /// <summary>
        /// Losing keyboard focus commits the edit with editCanceled false, but only while the node
        /// is still in edit mode. After Return has already ended the edit, the flag is false, so
        /// the focus loss that follows does not report the same edit twice.
        /// </summary>
        private void TextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box != null)
            {
                TreeViewItemData data = box.DataContext as TreeViewItemData;
                if (data != null && GetTextInEditMode(data))
                {
                    StopTextEditing(box, data, false);
                }
            }
        }

        /// <summary>
        /// Clears the node's flag before raising the event, so handlers already see the node as no
        /// longer editing. A null node raises nothing.
        /// </summary>
        private void StopTextEditing(TextBox box, TreeViewItemData data, bool editCanceled)
        {
            if (data != null)
            {
                SetTextInEditMode(data, false);
                FireAfterTextEditingEvent(box, data, editCanceled);
            }
        }

        /// <summary>
        /// Only Escape and Return end editing; any other key is left to the TextBox.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape || e.Key == Key.Return || e.Key == Key.Return)
            {
                TextBox box = sender as TextBox;
                if (box != null)
                {
                    TreeViewItemData data = box.DataContext as TreeViewItemData;
                    if (data != null && GetTextInEditMode(data))
                    {
                        // The comparison becomes editCanceled: Escape gives true and the edit is
                        // reported as canceled, while Return gives false and it is reported as
                        // committed.
                        StopTextEditing(box, data, e.Key == Key.Escape);
                    }
                }
            }
        }

        /// <summary>
        /// Selecting all of the text on focus lets the user type over the whole label in one go.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox box = sender as TextBox;
            if (box != null)
            {
                box.SelectAll();
            }
        }

        #endregion
    }
}
