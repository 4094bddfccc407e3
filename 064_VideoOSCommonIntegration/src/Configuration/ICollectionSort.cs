namespace VideoOS.Common.Integration.Configuration
{
	/// <summary>
	/// Gives the key by which <see cref="CollectionSortComparer"/> orders items for display.
	/// </summary>
	internal interface ICollectionSort
	{
		string DisplaySortKey {get;}
	}
}
