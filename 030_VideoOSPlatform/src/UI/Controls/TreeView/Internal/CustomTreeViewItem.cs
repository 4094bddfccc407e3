/*
 * Serves as the container for each node of a VideoOSTreeView, binding its expanded, enabled,
 * selected, icon, data, children, actions and template properties to members of the node's data
 * object. When the data is a VideoOSTreeViewItem the member names are that type's fixed members;
 * for any other data they come from name properties on the owning tree. Each container subscribes
 * to the tree's ItemPropertyNameChanged when prepared, unsubscribes when cleared, and rebinds only
 * the affected property on each change. Child containers are built with the same tree, and
 * bring-into-view requests are turned into a custom bubbling routed event.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VideoOS.Platform.UI.Controls.TreeView.Internal
{
  /// <summary>
  /// <para>The <see cref="CustomTreeViewItem"/> provides managed code for each item in the <see cref="VideoOSTreeView"/>.</para>
  /// </summary>
  internal class CustomTreeViewItem : System.Windows.Controls.TreeViewItem
  {
    /// <summary>
    /// IconSource, Data, Actions and ContentTemplate below all default to null and get values only
    /// through the bindings or fallback values applied by SetupBinding.
    /// </summary>
    internal static readonly DependencyProperty IconSourceProperty =
            DependencyProperty.Register(nameof(IconSource), typeof(VideoOSIconSourceBase), typeof(CustomTreeViewItem),
              new PropertyMetadata(null));

    internal VideoOSIconSourceBase IconSource
    {
      get => (VideoOSIconSourceBase)GetValue(IconSourceProperty);
      set => SetValue(IconSourceProperty, value);
    }
    internal static readonly DependencyProperty DataProperty =
            DependencyProperty.Register(nameof(Data), typeof(object), typeof(CustomTreeViewItem),
              new PropertyMetadata(null));
    internal object Data
    {
      get => GetValue(DataProperty);
      set => SetValue(DataProperty, value);
    }

    internal static readonly DependencyProperty ActionsProperty =
            DependencyProperty.Register(nameof(Actions), typeof(ICollection<VideoOSActionBase>), typeof(CustomTreeViewItem),
                    new PropertyMetadata(null));

    internal ICollection<VideoOSActionBase> Actions
    {
      get => (ICollection<VideoOSActionBase>)GetValue(ActionsProperty);
      set => SetValue(ActionsProperty, value);
    }

    internal static readonly DependencyProperty ContentTemplateProperty =
      DependencyProperty.Register(nameof(ContentTemplate), typeof(DataTemplate), typeof(CustomTreeViewItem),
        new PropertyMetadata(null));

    internal DataTemplate ContentTemplate
    {
      get => (DataTemplate)GetValue(ContentTemplateProperty);
      set => SetValue(ContentTemplateProperty, value);
    }

    /// <summary>
    /// A bubbling routed event raised in place of RequestBringIntoView. The static helpers below
    /// attach or detach handlers on any UIElement and silently ignore other DependencyObjects.
    /// </summary>
    internal static readonly RoutedEvent CustomRequestBringIntoViewEvent = EventManager.RegisterRoutedEvent("CustomRequestBringIntoView", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CustomTreeViewItem));
    public static void AddCustomRequestBringIntoViewHandler(DependencyObject dependencyObject, RoutedEventHandler handler)
    {
      if (dependencyObject is UIElement uiElement)
      {
        uiElement.AddHandler(CustomRequestBringIntoViewEvent, handler);
      }
    }

    public static void RemoveCustomRequestBringIntoViewHandler(DependencyObject dependencyObject, RoutedEventHandler handler)
    {
      if (dependencyObject is UIElement uiElement)
      {
        uiElement.RemoveHandler(CustomRequestBringIntoViewEvent, handler);
      }
    }

    /// <summary>
    /// The owning tree is passed on to every child container made in GetContainerForItemOverride,
    /// so the whole hierarchy reads its property names from, and listens to, one tree.
    /// </summary>
    public VideoOSTreeView VideoOSTreeView { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="VideoOS.Platform.UI.Controls.TreeView.Internal.CustomTreeViewItem"/> class.
    /// </summary>
    public CustomTreeViewItem(VideoOSTreeView videoOsTreeView)
    {
      VideoOSTreeView = videoOsTreeView;
      RequestBringIntoView += VideoOSTreeView_OnRequestBringIntoView;
    }

    private void VideoOSTreeView_OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
    {
      // Marking the standard request handled keeps it from bubbling on to enclosing containers and
      // scroll viewers. Scrolling is then left to handlers of the custom event, whose source is
      // this container, which is the innermost one when items are nested.
      e.Handled = true;

      RaiseEvent(new RoutedEventArgs(CustomRequestBringIntoViewEvent, this));
    }

    /// <summary>
    /// Changing properties for item property names.
    /// </summary>
    /// <param name="sender">The VideoOSTreeView.</param>
    /// <param name="e">Contains the new or changed property.</param>
    private void VideoOSTreeView_OnItemPropertyNameChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // This stays null for unrelated property changes, so nothing is rebound. Each change maps to
      // at most one property, which is then rebound on its own.
      DependencyProperty dependencyProperty = null;
      if (e.Property == Controls.VideoOSTreeView.ItemIsExpandedPropertyNameProperty)
      {
        dependencyProperty = IsExpandedProperty;
      }
      if (e.Property == Controls.VideoOSTreeView.ItemIsEnabledPropertyNameProperty)
      {
        dependencyProperty = IsEnabledProperty;
      }
      if (e.Property == Controls.VideoOSTreeView.ItemIsSelectedPropertyNameProperty)
      {
        dependencyProperty = IsSelectedProperty;
      }
      if (e.Property == Controls.VideoOSTreeView.ItemIconSourcePropertyNameProperty)
      {
        dependencyProperty = IconSourceProperty;
      }
      if (e.Property == Controls.VideoOSTreeView.ItemDataPropertyNameProperty)
      {
        dependencyProperty = DataProperty;
      }
      if (e.Property == Controls.VideoOSTreeView.ItemChildrenPropertyNameProperty)
      {
        dependencyProperty = ItemsSourceProperty;
      }
      if (e.Property == Controls.VideoOSTreeView.ItemActionsPropertyNameProperty)
      {
        dependencyProperty = ActionsProperty;
      }
      // Unlike the other checks, this compares against the tree's ContentTemplateProperty itself,
      // so replacing the tree's template rebinds the item with that template as its fallback.
      if (e.Property == Controls.VideoOSTreeView.ContentTemplateProperty)
      {
        dependencyProperty = ContentTemplateProperty;
      }

      if (dependencyProperty != null)
      {
        SetupBindings(dependencyProperty);
      }
    }

    /// <summary>
    /// Binds a property to a named member of the DataContext. When the name is null or whitespace,
    /// it instead pins the fallback value, or removes any binding if there is no fallback.
    /// </summary>
    private void SetupBinding(DependencyProperty dependencyProperty, string propertyName, BindingMode mode = BindingMode.OneWay, object fallbackValue = null)
    {
      if (!string.IsNullOrWhiteSpace(propertyName))
      {
        Binding binding = new Binding(propertyName) { Mode = mode };
        if (fallbackValue != null)
        {
          binding.FallbackValue = fallbackValue;
        }

        BindingOperations.SetBinding(this, dependencyProperty, binding);
      }
      else
      {
        if (fallbackValue != null)
        {
          // SetCurrentValue sets the value without replacing an existing binding or setter. For
          // example, a whitespace ItemDataPropertyName with a string DataContext leaves that
          // string as Data.
          SetCurrentValue(dependencyProperty, fallbackValue);
        }
        else
        {
          BindingOperations.ClearBinding(this, dependencyProperty);
        }
      }
    }

    /// <summary>
    /// This is paired with RemoveListeners through PrepareContainerForItemOverride and
    /// ClearContainerForItemOverride, so a cleared container stops reacting to the tree's name
    /// changes.
    /// </summary>
    internal void SetupListeners()
    {
      VideoOSTreeView.ItemPropertyNameChanged += VideoOSTreeView_OnItemPropertyNameChanged;
    }

    internal void RemoveListeners()
    {
      VideoOSTreeView.ItemPropertyNameChanged -= VideoOSTreeView_OnItemPropertyNameChanged;
    }

    private string GetPropertyName(string videoOSTreeViewItemPropertyName, string customPropertyName, string customPropertyNameFallBack = null)
    {
      // A VideoOSTreeViewItem data object always uses the fixed member name; any other object uses
      // the tree's name, then the fallback. For example, a plain object with no
      // ItemDataPropertyName gives "." for Data, which binds Data to the data object itself. A
      // null name with no fallback leaves that property unbound.
      return DataContext is VideoOSTreeViewItem ? videoOSTreeViewItemPropertyName : customPropertyName ?? customPropertyNameFallBack;
    }

    internal void SetupBindings(params DependencyProperty[] properties)
    {
      var isExpandedPropertyName = GetPropertyName(nameof(VideoOSTreeViewItem.IsExpanded), VideoOSTreeView.ItemIsExpandedPropertyName);
      var isEnabledPropertyName = GetPropertyName(nameof(VideoOSTreeViewItem.IsEnabled), VideoOSTreeView.ItemIsEnabledPropertyName);
      var isSelectedPropertyName = GetPropertyName(nameof(VideoOSTreeViewItem.IsSelected), VideoOSTreeView.ItemIsSelectedPropertyName);
      var itemIconSourceName = GetPropertyName(nameof(VideoOSTreeViewItem.IconSource), VideoOSTreeView.ItemIconSourcePropertyName);
      var itemPropertyName = GetPropertyName(nameof(VideoOSTreeViewItem.Data), VideoOSTreeView.ItemDataPropertyName, ".");
      var itemsPropertyName = GetPropertyName(nameof(VideoOSTreeViewItem.Children), VideoOSTreeView.ItemChildrenPropertyName);
      var itemApplicationActionsName = GetPropertyName(nameof(VideoOSTreeViewItem.Actions), VideoOSTreeView.ItemActionsPropertyName);
      var contentTemplatePropertyName = GetPropertyName(nameof(VideoOSTreeView.ContentTemplate), VideoOSTreeView.ItemContentTemplatePropertyName);

      // A null or empty list rebinds all eight properties. Otherwise only the listed properties
      // are rebound, and unknown ones are ignored.
      if (properties == null || properties.Length == 0)
      {
        // The three state properties bind TwoWay, so expanding, enabling or selecting in the UI
        // writes back to the data. The remaining properties are OneWay.
        SetupBinding(IsExpandedProperty, isExpandedPropertyName, BindingMode.TwoWay);
        SetupBinding(IsEnabledProperty, isEnabledPropertyName, BindingMode.TwoWay);
        SetupBinding(IsSelectedProperty, isSelectedPropertyName, BindingMode.TwoWay);
        SetupBinding(IconSourceProperty, itemIconSourceName);
        // If the Data path fails, the DataContext's string form is shown instead. A null
        // DataContext gives no fallback.
        SetupBinding(DataProperty, itemPropertyName, fallbackValue: DataContext?.ToString());
        SetupBinding(ItemsSourceProperty, itemsPropertyName);
        SetupBinding(ActionsProperty, itemApplicationActionsName);
        // Falls back to the tree's ContentTemplate, so items without their own template member
        // still get the tree-wide template.
        SetupBinding(ContentTemplateProperty, contentTemplatePropertyName, fallbackValue: VideoOSTreeView.ContentTemplate);
      }
      else
      {
        foreach (var dependencyProperty in properties)
        {
          if (dependencyProperty == IsExpandedProperty)
          {
            SetupBinding(IsExpandedProperty, isExpandedPropertyName, BindingMode.TwoWay);
          }
          else if (dependencyProperty == IsEnabledProperty)
          {
            SetupBinding(IsEnabledProperty, isEnabledPropertyName, BindingMode.TwoWay);
          }
          else if (dependencyProperty == IsSelectedProperty)
          {
            SetupBinding(IsSelectedProperty, isSelectedPropertyName, BindingMode.TwoWay);
          }
          else if (dependencyProperty == IconSourceProperty)
          {
            SetupBinding(IconSourceProperty, itemIconSourceName);
          }
          else if (dependencyProperty == DataProperty)
          {
            SetupBinding(DataProperty, itemPropertyName, fallbackValue: DataContext?.ToString());
          }
          else if (dependencyProperty == ItemsSourceProperty)
          {
            SetupBinding(ItemsSourceProperty, itemsPropertyName);
          }
          else if (dependencyProperty == ActionsProperty)
          {
            SetupBinding(ActionsProperty, itemApplicationActionsName);
          }
          else if (dependencyProperty == ContentTemplateProperty)
          {
            SetupBinding(ContentTemplateProperty, contentTemplatePropertyName, fallbackValue: VideoOSTreeView.ContentTemplate);
          }
        }
      }
    }

    protected override DependencyObject GetContainerForItemOverride()
    {
      return new CustomTreeViewItem(VideoOSTreeView);
    }

    /// <summary>
    /// Items that already are CustomTreeViewItem serve as their own container, so no wrapper is
    /// generated for them.
    /// </summary>
    protected override bool IsItemItsOwnContainerOverride(object item)
    {
      return item is CustomTreeViewItem;
    }

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
      base.PrepareContainerForItemOverride(element, item);

      // Listeners are attached before bindings, so later name changes on the tree reach this
      // container. SetupBindings with no arguments then binds all eight properties against the
      // container's current DataContext.
      var customTreeViewItem = (CustomTreeViewItem)element;
      customTreeViewItem.SetupListeners();
      customTreeViewItem.SetupBindings();
    }

    protected override void ClearContainerForItemOverride(DependencyObject element, object item)
    {
      // Detaching from the tree means a cleared container no longer rebinds when property names
      // change. Its bindings stay in place until it is prepared again.
      base.ClearContainerForItemOverride(element, item);
      ((CustomTreeViewItem)element).RemoveListeners();
    }
  }
}
