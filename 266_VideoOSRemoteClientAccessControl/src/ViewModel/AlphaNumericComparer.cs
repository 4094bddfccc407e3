/*
 * Comparer for ListCollectionView.CustomSort. OperationableInstanceViewModel items are ordered by
 * name with StringLogicalComparer. Descending order reverses the result; anything else is compared
 * as strings in ascending order.
 */
using System.Collections;
using System.ComponentModel;
using VideoOS.RemoteClient.AccessControl.ViewModel;
using VideoOS.Universal.Utilities.Comparison;
// ReSharper disable CheckNamespace

namespace VideoOS.RemoteClient.AccessControl.ViewModel
{
  public sealed class AlphaNumericComparer : IComparer
  {
    public ListSortDirection Direction { get; set; }

    int IComparer.Compare(object x, object y)
    {
      if (x is OperationableInstanceViewModel || y is OperationableInstanceViewModel)
      {
        if (Direction == ListSortDirection.Ascending)
        {
          return
            StringLogicalComparer.Compare(((OperationableInstanceViewModel)x).OperationableInstanceName,
              ((OperationableInstanceViewModel)y).OperationableInstanceName);
        }

        // Multiplying by -1 flips the order for every non-Ascending direction.
        return -1 * StringLogicalComparer.Compare(((OperationableInstanceViewModel)x).OperationableInstanceName,
                 ((OperationableInstanceViewModel)y).OperationableInstanceName);
      }

      // Direction is ignored here; non-string values become null through the as casts.
      return StringLogicalComparer.Compare(x as string, y as string);
    }
  }
}
