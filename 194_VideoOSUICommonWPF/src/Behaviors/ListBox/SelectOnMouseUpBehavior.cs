using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Behaviors.ListBox;

/// <summary>
/// Behavior to select the element in a ListBox inside a <c>ScrollView</c> when <c>MouseDown</c> or <c>MouseUp</c> (preview or bubble).
/// <para>
/// <c>MouseDown</c> bubble is mostly used if focus should be passed along from a top control above the ListBox.
/// Usually the top control uses <c>MouseUp</c> to pass focus on the event, which prohibits the ListBox from seeing a preview event. 
/// </para>
/// <para>
/// <c>MouseUp</c> bubble. The use of <c>MouseUp</c> instead of <c>MouseDown</c> allows the user to scroll through the ListBox content without selecting elements.
/// However, this only seems to work sometimes.
/// </para>
/// <para>
/// <c>MouseDown</c> preview is mostly suited for fast interactions. Mouse up doesn't not allows releasing and moving the mouse away from the control and still mark the element as selected. 
/// </para>
/// </summary>
public class SelectOnMouseUpBehavior : BehaviorBase<System.Windows.Controls.ListBox>
{
    private System.Windows.Controls.ListBox AssociatedObject => GetAssociatedObject() as System.Windows.Controls.ListBox;

    /// <inheritdoc />
    protected override void OnSetup()
    {
        var associatedObject = AssociatedObject;
        if (associatedObject == null)
        {
            return;
        }
        associatedObject.PreviewMouseDown += Element_OnPreviewMouseDown;
        associatedObject.MouseUp += Element_OnMouseUp;
    }

    /// <inheritdoc />
    protected override void OnCleanup()
    {
        var associatedObject = AssociatedObject;
        if (associatedObject == null)
        {
            return;
        }
        associatedObject.PreviewMouseDown -= Element_OnPreviewMouseDown;
        associatedObject.MouseUp -= Element_OnMouseUp;
    }

    private void Element_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Swallowing a preview down on an item stops the ListBox's default select on press, so selection
        // happens only in the MouseUp handler.
        if (e.OriginalSource is not DependencyObject source || AssociatedObject.ContainerFromElement(source) is not DependencyObject item)
        {
            return;
        }

        if (IsInsideInnerControl(source, item))
        {
            return;
        }

        e.Handled = true;
    }

    private static bool IsInsideInnerControl(DependencyObject source, DependencyObject item)
    {
        for (var current = source; current != null && current != item;
             current = current is Visual || current is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
        {
            if (current is ButtonBase or TextBoxBase or PasswordBox or Thumb)
            {
                return true;
            }
        }
        return false;
    }

    private void Element_OnMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton != MouseButton.Left)
        {
            return;
        }

        // Maps the clicked visual to its item container. Clicks that do not fall on an item are
        // ignored.
        if (e.OriginalSource is not DependencyObject source || AssociatedObject.ContainerFromElement(source) is not FrameworkElement item)
        {
            return;
        }

        // Covers lists filled directly with ListBoxItem instances.
        if (item is ListBoxItem listBoxItem && AssociatedObject.Items.Contains(listBoxItem))
        {
            AssociatedObject.SelectedItem = listBoxItem;
            return;
        }

        // Covers data-bound lists, where the container's DataContext is the item. Nothing is
        // selected if it is not in Items.
        var dataContext = item.DataContext;
        if (AssociatedObject.Items.Contains(dataContext))
        {
            AssociatedObject.SelectedItem = dataContext;
        }
    }
}
