using System.Collections;
using System.Collections.Specialized;
using System.Windows.Controls;

namespace VideoOS.Platform.UI.Controls.Tables.Internal
{
  /// <summary>
  /// VideoOSTableDataGrid is an extension, adding the possibility for internal use listening to the ItemChanged event.
  /// </summary>
  internal sealed class VideoOSTableDataGrid : DataGrid
  {
    /// <summary>
    /// Used for holding the <see cref="OnItemsChanged"/> event.
    /// </summary>
    internal event System.EventHandler<NotifyCollectionChangedEventArgs> ItemsChanged;

    /// <summary>
    /// Batching the clear and adds raises one selection change instead of one per item; an empty
    /// list just clears the selection.
    /// </summary>
    internal void Select(IList items)
    {
      BeginUpdateSelectedItems();
      SelectedItems.Clear();
      foreach (var item in items)
      {
        SelectedItems.Add(item);
      }
      EndUpdateSelectedItems();
    }

    /// <summary>
    /// The base handling runs before listeners are told, so they see the grid already updated.
    /// </summary>
    protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
    {
      base.OnItemsChanged(e);
      ItemsChanged?.Invoke(this, e);
    }
  }
}
