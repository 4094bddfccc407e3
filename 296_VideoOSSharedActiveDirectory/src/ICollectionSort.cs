namespace VideoOS.Shared.ActiveDirectory
{
	/// <summary>
	/// Interface for collections to allow column specific sort keys for browsers with check boxes
	/// </summary>
	internal interface ICollectionSort
	{
        /// <summary>
		/// The DisplaySortKey is used for display when checking the checkboxes.
		/// This allows to check/uncheck all items with the same DisplaySortKey with a single
		/// key stroke.
		/// </summary>
		string DisplaySortKey {get;}
	}
}
