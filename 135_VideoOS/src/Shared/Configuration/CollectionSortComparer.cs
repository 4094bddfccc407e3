/*
 * Orders configuration objects by comparing their DisplaySortKey strings through
 * StringLogicalComparer.
 */
using System.Collections;

using VideoOS.Shared.Internal;

namespace VideoOS.Shared.Configuration
{
    using StringLogicalComparer = VideoOS.Common.Integration.StringLogicalComparer;
	/// <summary>
	/// Comparer for sorting IConfigurationItems
	/// </summary>
	public class CollectionSortComparer : IComparer
	{
		#region IComparer Members

		int IComparer.Compare(object x, object y)
		{
			// Both arguments must implement ICollectionSort, or the casts throw
			// InvalidCastException.
			return StringLogicalComparer.Compare(((ICollectionSort)x).DisplaySortKey, ((ICollectionSort)y).DisplaySortKey);
		}

		#endregion
	}
}
