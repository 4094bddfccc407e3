using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Markup;
using VideoOS.Platform.UI.Automation.AutomationPeers;
using VideoOS.Platform.UI.Internal;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// An abstract tab control base from which any element that expresses a Tab Control is derived.<br />
    /// This control has horizontal and vertical derivates. Both variants have a large and small size.
    /// </summary>
    /// <see cref="VideoOSTabControlPrimaryHorizontalLarge" />         
    /// <seealso cref="VideoOSTabControlPrimaryHorizontalSmall" />
    /// <seealso cref="VideoOSTabControlPrimaryVerticalLarge" />
    /// <seealso cref="VideoOSTabControlPrimaryVerticalSmall" />
    /// <seealso cref="VideoOSTabControlWindowSwitchHorizontal" />
    /// <seealso cref="VideoOSTabControlWindowSwitchVertical" />
    /// <seealso cref="VideoOSTabControlSecondaryHorizontal" />
    /// <seealso cref="VideoOSTabControlSecondaryVertical" />
    public abstract class VideoOSTabControlBase : Control
    {
        /// <summary>
        /// An class of <see cref="RoutedEventArgs" /> extension which contains related data for the <see cref="ItemDragInitiated" /> event.
        /// </summary>
        /// <seealso cref="ItemDragInitiated" />
        public sealed class ItemDragInitiatedEventArgs : RoutedEventArgs
        {
            /// <summary>
            /// The bound data object of the tab item on which dragging started.
            /// </summary>
            public object Item { get; }

            /// <summary>
            /// The element that represents the dragged item, as passed in by whoever raises the
            /// event.
            /// </summary>
            public FrameworkElement FrameworkElement { get; }

            /// <summary>
            /// Internal, so only this assembly can raise ItemDragInitiated with these arguments.
            /// </summary>
            internal ItemDragInitiatedEventArgs(RoutedEvent routedEvent, object item, FrameworkElement frameworkElement)
                : base(routedEvent)
            {
                Item = item;
                FrameworkElement = frameworkElement;
            }
        }

        /// <summary>
        /// An enumeration used by <see cref="ItemMouseSelectionMode" />.
        /// </summary>
        /// <see cref="ItemMouseSelectionMode" />
        internal enum ItemMouseSelectionModes
        {
            /// <summary>
            /// Selection is applied when the left button is pressed. This is the default for
            /// ItemMouseSelectionMode.
            /// </summary>
            LeftButtonDown,
            /// <summary>
            /// Selection is applied when the left button is released.
            /// </summary>
            LeftButtonUp,
            /// <summary>
            /// Selection stays enabled while an item is dragged (the client's (240) workspace tabs).
            /// </summary>
            NoDisabledOnDrag,
        }

        /// <summary>
        /// An enumeration used by <see cref="ItemSeparatorPlacement" />.
        /// </summary>
        /// <see cref="ItemSeparatorPlacement" />
        [Flags]
        public enum ItemSeparatorPlacements
        {
            /// <summary>
            /// Values are bit flags and can be combined with bitwise OR. The value 1 is not used.
            /// </summary>
            None = 0,
            Between = 2,
            BeforeFirst = 4,
            AfterLast = 8,

            /// <summary>
            /// Equal to Between | BeforeFirst | AfterLast (2 + 4 + 8 = 14). Add any new flag here
            /// as well, or All will no longer cover it.
            /// </summary>
            All = 14,
        }

        /// <summary>
        /// Identifies the SelectedItemChanged <see cref="RoutedEvent" />.
        /// </summary>
        /// <seealso cref="SelectedItemChanged" />
        public static readonly RoutedEvent SelectedItemChangedEvent;


        /// <summary>
        /// Identifies the ItemDragInitiated <see cref="RoutedEvent" />.
        /// </summary>
        /// <seealso cref="ItemDragInitiated" />
        public static readonly RoutedEvent ItemDragInitiatedEvent;

        /// <summary>
        /// Identifies the ItemsSource <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ItemsSource" />
        public static readonly DependencyProperty ItemsSourceProperty;

        /// <summary>
        /// Identifies the SelectedItem <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="SelectedItem" />
        public static readonly DependencyProperty SelectedItemProperty;

        /// <summary>
        /// Identifies the ContentTemplate <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ContentTemplate" />
        public static readonly DependencyProperty ContentTemplateProperty;

        /// <summary>
        /// Identifies the ItemTextPropertyName <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ItemTextPropertyName" />
        public static readonly DependencyProperty ItemTextPropertyNameProperty;

        /// <summary>
        /// Identifies the ItemToolTipPropertyName <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ItemToolTipPropertyName" />
        public static readonly DependencyProperty ItemToolTipPropertyNameProperty;

        /// <summary>
        /// Identifies the ItemContentTemplatePropertyName <see cref="DependencyProperty" />.
        /// </summary>
        /// <see cref="ItemContentTemplatePropertyName" />
        public static readonly DependencyProperty ItemContentTemplatePropertyNameProperty;

        /// <summary>
        /// Identifies the ItemDataPropertyName <see cref="DependencyProperty" />.
        /// </summary>
        /// <see cref="ItemDataPropertyName" />
        public static readonly DependencyProperty ItemDataPropertyNameProperty;

        /// <summary>
        /// Identifies the ItemIsEnabledPropertyName <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ItemIsEnabledPropertyName" />
        public static readonly DependencyProperty ItemIsEnabledPropertyNameProperty;

        /// <summary>
        /// Identifies the ItemIsDraggablePropertyName <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ItemIsDraggablePropertyName" />
        public static readonly DependencyProperty ItemIsDraggablePropertyNameProperty;

        /// <summary>
        /// Identifies the ItemAutomationIdPropertyName <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ItemAutomationIdPropertyName" />
        public static readonly DependencyProperty ItemAutomationIdPropertyNameProperty;

        /// <summary>
        /// Identifies the IsContentVisible <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="IsContentVisible" />
        public static readonly DependencyProperty IsContentVisibleProperty;

        /// <summary>
        /// Identifies the IsContentBorderVisible <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="IsContentBorderVisible" />
        public static readonly DependencyProperty IsContentBorderVisibleProperty;

        /// <summary>
        /// Identifies the ItemSeparatorPlacement <see cref="DependencyProperty" />.
        /// </summary>
        /// <seealso cref="ItemSeparatorPlacement" />
        public static readonly DependencyProperty ItemSeparatorPlacementProperty;

        /// <summary>
        /// Internal and without a public wrapper, so only code in this assembly can switch the
        /// selection trigger.
        /// </summary>
        internal static readonly DependencyProperty ItemMouseSelectionModeProperty;

        /// <summary>
        /// An event that is raised synchronously when the <see cref="SelectedItemProperty" /> property has changed.
        /// </summary>
        /// <seealso cref="SelectedItemChangedEvent" />
        /// <seealso cref="SelectedItem" />
        public event RoutedEventHandler SelectedItemChanged
        {
            // A routed event, so handlers can also be attached on any ancestor, since the event
            // bubbles.
            add { AddHandler(SelectedItemChangedEvent, value); }
            remove { RemoveHandler(SelectedItemChangedEvent, value); }
        }

        /// <summary>
        /// An event that is raised synchronously when a user initiates dragging on an item.
        /// </summary>
        /// <seealso cref="ItemDragInitiatedEvent" />
        public event RoutedEventHandler ItemDragInitiated
        {
            add { AddHandler(ItemDragInitiatedEvent, value); }
            remove { RemoveHandler(ItemDragInitiatedEvent, value); }
        }

        /// <summary>
        /// Gets or sets a collection used to generate the content of this tab control.
        /// </summary>
        /// <seealso cref="VideoOSTabControlPrimaryItem" />
        public ICollection ItemsSource
        {
            // The property is typed ICollection, so a plain IEnumerable cannot be bound here.
            // Change notification is wired through CollectionHelper in the constructor.
            get { return (ICollection)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the bound data object of the currently selected tab control item.
        /// </summary>
        public object SelectedItem
        {
            // The selection holds the data object from ItemsSource, not a generated item
            // container. It is reset to null when that object leaves the collection.
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default <see cref="DataTemplate" /> that is used to display the content of the selected tab control item.<br />
        /// When an item defines its own <see cref="DataTemplate" />, it gets precedence.
        /// </summary>
        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)GetValue(ContentTemplateProperty); }
            set { SetValue(ContentTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the data object from which the tab control derives the item text.
        /// </summary>
        /// <seealso cref="VideoOSTabControlItemBase.Text" />
        public string ItemTextPropertyName
        {
            get { return (string)GetValue(ItemTextPropertyNameProperty); }
            set { SetValue(ItemTextPropertyNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the data object from which the tab control derives the item tool tip.
        /// </summary>
        /// <seealso cref="VideoOSTabControlItemBase.ToolTip" />
        public string ItemToolTipPropertyName
        {
            get { return (string)GetValue(ItemToolTipPropertyNameProperty); }
            set { SetValue(ItemToolTipPropertyNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the data object from which the tab control derives the item content template.
        /// </summary>
        /// <seealso cref="VideoOSTabControlItemBase.ContentTemplate" />
        public string ItemContentTemplatePropertyName
        {
            get { return (string)GetValue(ItemContentTemplatePropertyNameProperty); }
            set { SetValue(ItemContentTemplatePropertyNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the data object from which the tab control derives the item data.
        /// </summary>
        /// <seealso cref="VideoOSTabControlItemBase.Data" />
        public string ItemDataPropertyName
        {
            get { return (string)GetValue(ItemDataPropertyNameProperty); }
            set { SetValue(ItemDataPropertyNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the data object from which the tab control derives whether the item is enabled.
        /// </summary>
        /// <seealso cref="VideoOSTabControlItemBase.IsEnabled" />
        public string ItemIsEnabledPropertyName
        {
            get { return (string)GetValue(ItemIsEnabledPropertyNameProperty); }
            set { SetValue(ItemIsEnabledPropertyNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the data object from which the tab control derives whether the item is draggable.
        /// </summary>
        /// <seealso cref="VideoOSTabControlItemBase.IsDraggable" />
        public string ItemIsDraggablePropertyName
        {
            get { return (string)GetValue(ItemIsDraggablePropertyNameProperty); }
            set { SetValue(ItemIsDraggablePropertyNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the property in the data object from which the tab control derives the item automation identifier.
        /// </summary>
        /// <seealso cref="VideoOSTabControlItemBase.AutomationId" />
        public string ItemAutomationIdPropertyName
        {
            get { return (string)GetValue(ItemAutomationIdPropertyNameProperty); }
            set { SetValue(ItemAutomationIdPropertyNameProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the selected item content is visible. Some tab controls might use the shown content as part of the user interface. 
        /// </summary>
        public bool IsContentVisible
        {
            // Defaults to true.
            get { return (bool)GetValue(IsContentVisibleProperty); }
            set { SetValue(IsContentVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the item content borders are visible within <see cref="VideoOSTabControlSecondaryHorizontal" /> and <see cref="VideoOSTabControlSecondaryVertical" />.
        /// </summary>
        /// <seealso cref="VideoOSTabControlSecondaryHorizontal" />
        /// <seealso cref="VideoOSTabControlSecondaryVertical" />
        public bool IsContentBorderVisible
        {
            // Defaults to true.
            get { return (bool)GetValue(IsContentBorderVisibleProperty); }
            set { SetValue(IsContentBorderVisibleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the item separator line visibility.
        /// </summary>
        /// <seealso cref="ItemSeparatorPlacements" />
        /// <seealso cref="VideoOSTabControlPrimaryVerticalLarge" />
        /// <seealso cref="VideoOSTabControlPrimaryVerticalSmall" />
        public ItemSeparatorPlacements ItemSeparatorPlacement
        {
            // Defaults to Between.
            get { return (ItemSeparatorPlacements)GetValue(ItemSeparatorPlacementProperty); }
            set { SetValue(ItemSeparatorPlacementProperty, value); }
        }

        internal ItemMouseSelectionModes ItemMouseSelectionMode
        {
            get { return (ItemMouseSelectionModes)GetValue(ItemMouseSelectionModeProperty); }
            set { SetValue(ItemMouseSelectionModeProperty, value); }
        }

        /// <summary>
        /// Routed events and dependency properties must be registered once per type before any
        /// instance exists, so they are all created here rather than in field initializers of mixed
        /// order.
        /// </summary>
        static VideoOSTabControlBase()
        {
            SelectedItemChangedEvent = EventManager.RegisterRoutedEvent(nameof(SelectedItemChanged), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoOSTabControlBase));
            ItemDragInitiatedEvent = EventManager.RegisterRoutedEvent(nameof(ItemDragInitiated), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(VideoOSTabControlBase));
            // Changes to ItemsSource, and to the collection it holds, are routed through
            // CollectionHelperBase. That lets ItemsCollectionChanged react both to a new
            // collection and to items being removed from the current one.
            ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(ICollection), typeof(VideoOSTabControlBase), new PropertyMetadata(null, CollectionHelperBase.CollectionChangedCallback));
            // The callback raises SelectedItemChanged synchronously on every effective change,
            // including the reset to null done by ItemsCollectionChanged. Setting the same value
            // again raises nothing, because WPF skips the callback when the value does not change.
            SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(VideoOSTabControlBase), new PropertyMetadata(null, (o, args) => ((VideoOSTabControlBase)o).RaiseEvent(new RoutedEventArgs(SelectedItemChangedEvent))));
            ContentTemplateProperty = DependencyProperty.Register(nameof(ContentTemplate), typeof(DataTemplate), typeof(VideoOSTabControlBase), new PropertyMetadata(null));
            ItemTextPropertyNameProperty = DependencyProperty.Register(nameof(ItemTextPropertyName), typeof(string), typeof(VideoOSTabControlBase), new PropertyMetadata(null));
            ItemToolTipPropertyNameProperty = DependencyProperty.Register(nameof(ItemToolTipPropertyName), typeof(string), typeof(VideoOSTabControlBase), new PropertyMetadata(null));
            ItemContentTemplatePropertyNameProperty = DependencyProperty.Register(nameof(ItemContentTemplatePropertyName), typeof(string), typeof(VideoOSTabControlBase), new PropertyMetadata(null));
            ItemDataPropertyNameProperty = DependencyProperty.Register(nameof(ItemDataPropertyName), typeof(string), typeof(VideoOSTabControlBase), new PropertyMetadata(null));
            ItemIsEnabledPropertyNameProperty = DependencyProperty.Register(nameof(ItemIsEnabledPropertyName), typeof(string), typeof(VideoOSTabControlBase), new PropertyMetadata(null));
            ItemIsDraggablePropertyNameProperty = DependencyProperty.Register(nameof(ItemIsDraggablePropertyName), typeof(string), typeof(VideoOSTabControlBase), new PropertyMetadata(null));
            ItemAutomationIdPropertyNameProperty = DependencyProperty.Register(nameof(ItemAutomationIdPropertyName), typeof(string), typeof(VideoOSTabControlBase), new PropertyMetadata(null));
            // Both visibility flags default to true, so content and borders show unless turned
            // off.
            IsContentVisibleProperty = DependencyProperty.Register(nameof(IsContentVisible), typeof(bool), typeof(VideoOSTabControlBase), new PropertyMetadata(true));
            IsContentBorderVisibleProperty = DependencyProperty.Register(nameof(IsContentBorderVisible), typeof(bool), typeof(VideoOSTabControlBase), new PropertyMetadata(true));
            // The default shows separators only between items, not before the first or after the
            // last.
            ItemSeparatorPlacementProperty = DependencyProperty.Register(nameof(ItemSeparatorPlacement), typeof(ItemSeparatorPlacements), typeof(VideoOSTabControlBase), new PropertyMetadata(ItemSeparatorPlacements.Between));
            // The default selects on mouse down. Derived controls in this assembly may switch to
            // LeftButtonUp.
            ItemMouseSelectionModeProperty = DependencyProperty.Register(nameof(ItemMouseSelectionMode), typeof(ItemMouseSelectionModes), typeof(VideoOSTabControlBase), new PropertyMetadata(ItemMouseSelectionModes.LeftButtonDown));

            // The control itself is neither a tab stop nor focusable. Keyboard focus is expected
            // to land on elements inside it, not on the container.
            IsTabStopProperty.OverrideMetadata(typeof(VideoOSTabControlBase), new FrameworkPropertyMetadata(false));
            FocusableProperty.OverrideMetadata(typeof(VideoOSTabControlBase), new FrameworkPropertyMetadata(false));
        }

        /// <summary>
        /// Internal, so only types in this assembly can derive from this base. It registers
        /// ItemsCollectionChanged to run whenever ItemsSource or its contents change.
        /// </summary>
        internal VideoOSTabControlBase()
        {
            CollectionHelper.Initialize(this, ItemsSourceProperty, ItemsCollectionChanged);
        }

        /// <summary>
        /// Keeps the rule that SelectedItem is either null or an object contained in ItemsSource.
        /// For example, if the selected tab's object is removed, or ItemsSource is replaced or set
        /// to null, the selection is cleared. An empty or null collection always clears the
        /// selection.
        /// </summary>
        void ItemsCollectionChanged(CollectionChangedInfo obj)
        {
            if (SelectedItem != null)
            {
                var found = false;
                if (ItemsSource != null)
                {
                    foreach (var item in ItemsSource)
                    {
                        // The == operator on object operands is reference equality. An item counts
                        // as present only if it is the same instance, and an equal but distinct
                        // object does not match.
                        if (item == SelectedItem)
                        {
                            found = true;
                            break;
                        }
                    }
                }
                // Assigning null here raises SelectedItemChanged through the property callback.
                if (!found)
                    SelectedItem = null;
            }
        }
    }
}
