namespace VideoOS.Mobile.Utilities
{
	/// <summary>
	/// The part of an item manager that lets a client add and remove its items, by key.
	/// </summary>
	public interface IItemManagerAddRemove<TKey, TItem>
	{
		void Add(TKey key, TItem item);

		TItem RemoveItem(TKey key);
	}
}
