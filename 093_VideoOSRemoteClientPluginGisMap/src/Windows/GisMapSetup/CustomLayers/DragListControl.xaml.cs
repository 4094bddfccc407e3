/*
 * Items control that reorders its items by drag and drop. Each item element's data context and the
 * dragged payload are both DragListData objects, and GetData pairs them. DragOver marks the
 * target's upper or lower half, DragLeave clears the mark, and Drop moves the dragged item within
 * ItemsSource. For Drop to work, ItemsSource must be an ObservableCollection of DragListData.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup.CustomLayers;

public class DragListControl : ItemsControl
{
    /// <summary>
    /// Pairs the item being dragged with the item currently under the pointer.
    /// </summary>
    private class DragData
    {
        public DragListData DraggedData { get; set; }
        public DragListData TargetData { get; set; }
    }

    /// <summary>
    /// Template used for each list item; it defaults to null.
    /// </summary>
    public static readonly DependencyProperty DragListItemTemplateProperty =
        DependencyProperty.Register(nameof(DragListItemTemplate), typeof(DataTemplate), typeof(DragListControl), new PropertyMetadata(null));

    public DataTemplate DragListItemTemplate
    {
        get => (DataTemplate)GetValue(DragListItemTemplateProperty);
        set => SetValue(DragListItemTemplateProperty, value);
    }

    /// <summary>
    /// Static C'tor needed for defining the Styles assigned by this Type
    /// </summary>
    static DragListControl()
    {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(DragListControl), new FrameworkPropertyMetadata(typeof(DragListControl)));
    }

    public void Element_OnDragOver(object sender, DragEventArgs e)
    {
        var element = sender as FrameworkElement;
        var data = GetData(sender, e);
        if (element != null
            && data != null
            && data.DraggedData != data.TargetData)
        {
            // A pointer above the element's vertical midpoint marks the target Top, otherwise
            // Bottom. Dragging over the dragged item itself sets no mark.
            if (e.GetPosition(element).Y < (element.ActualHeight / 2))
            {
                data.TargetData.DragLocation = DragLocation.Top;
            }
            else
            {
                data.TargetData.DragLocation = DragLocation.Bottom;
            }
        }
    }

    public void Element_OnDrop(object sender, DragEventArgs e)
    {
        var data = GetData(sender, e);
        if (data is not null
            && data.DraggedData != data.TargetData)
        {
            var itemsSource = (System.Collections.ObjectModel.ObservableCollection<DragListData>)ItemsSource;
            var indexDragData = itemsSource.IndexOf(data.DraggedData);
            var indexTargetData = itemsSource.IndexOf(data.TargetData);

            // Adjusts the target index so that Move puts the item on the marked side of the
            // target. Example: dragging index 1 onto the Top of index 4 gives 3, which places it
            // just above the former index-4 item. Dragging index 4 onto the Bottom of index 1
            // gives 2, which places it just below it.
            if (data.TargetData.DragLocation == DragLocation.Top
                && indexDragData < indexTargetData)
            {
                indexTargetData -= 1;
            }
            else if (data.TargetData.DragLocation == DragLocation.Bottom
                     && indexDragData > indexTargetData)
            {
                indexTargetData += 1;
            }

            // The mark is cleared even when no move happens, so the indicator never stays on the
            // target after a drop.
            data.TargetData.DragLocation = DragLocation.None;
            if (indexDragData != indexTargetData)
            {
                itemsSource.Move(indexDragData, indexTargetData);
            }
        }
    }

    public void Element_OnDragLeave(object sender, DragEventArgs e)
    {
        var data = GetData(sender, e);
        if (data is not null)
        {
            data.TargetData.DragLocation = DragLocation.None;
        }
    }

    private DragData GetData(object sender, DragEventArgs e)
    {
        var element = sender as FrameworkElement;
        // Returns null when the sender is not a FrameworkElement or the payload holds no
        // DragListData, so every handler ignores such drags.
        var dataPresent = e.Data.GetDataPresent(typeof(DragListData));
        if (element is not null && dataPresent)
        {
            var draggedData = (DragListData)e.Data.GetData(typeof(DragListData));
            var targetData = (DragListData)element.DataContext;
            var data = new DragData
            {
                DraggedData = draggedData,
                TargetData = targetData
            };

            return data;
        }

        return null;
    }
}
