using System.Collections.Generic;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.ViewGroupItem
{
    /// <summary>
    /// Compares two trees by item ID
    /// </summary>
    public class ItemComparer : IComparer<ViewGroupTree>
    {
        int IComparer<ViewGroupTree>.Compare(ViewGroupTree x, ViewGroupTree y)
        {
            // Only the IDs decide equality, so two items with different names and the same ItemId
            // compare as equal.
            return x.ItemId.CompareTo(y.ItemId);
        }
    }

    /// <summary>
    /// Compare two cameras through id
    /// </summary>
    public class CameraComparer : IComparer<IViewGroupItem>
    {
        int IComparer<IViewGroupItem>.Compare(IViewGroupItem x, IViewGroupItem y)
        {
            // CameraId alone decides the result, which is how ToCamerasList removes duplicate
            // cameras. All non-camera items carry Guid.Empty and so compare as equal to each
            // other.
            return x.CameraId.CompareTo(y.CameraId);
        }
    }

    /// <summary>
    /// Compare by ItemType and ItemName
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NameTypeComparer : IComparer<ViewGroupTree>
    {
        // NOTE. Do not remove ((IComparer<>) this). ReSharper accidentaly if cast is removed then.
        int IComparer<ViewGroupTree>.Compare(ViewGroupTree x, ViewGroupTree y)
        {
            // Subtracting enum values orders by declared type first. This cannot overflow for
            // small enum values.
            var res = (int)x.ItemType - (int)y.ItemType;
            if (res == 0)
                res = string.Compare(x.ItemName, y.ItemName, System.StringComparison.OrdinalIgnoreCase);
            return res;
        }

        /// <summary>
        /// Compare two view group trees by ItemType and ItemName
        /// </summary>
        public int Compare(IViewGroupTree x, IViewGroupTree y)
        {
            // If either argument is not a ViewGroupTree it becomes null, and dereferencing it
            // throws NullReferenceException.
            return ((IComparer<ViewGroupTree>) this).Compare(x as ViewGroupTree, y as ViewGroupTree);
        }
    }
}
