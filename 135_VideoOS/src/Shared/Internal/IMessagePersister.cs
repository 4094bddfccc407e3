/*
 * Generic contract to open a store, persist messages of type T, read back up to a given number of
 * recent ones, and close it.
 */
using VideoOS.Shared;

namespace VideoOS.Shared.Internal
{
	public interface IMessagePersister<T>
	{
		void Open();
		void Close();

		void PersistMessages(T[] messages);

		T[] GetRecentMessages(int maxCount);

		bool HasMessages {get;}
	}
}
