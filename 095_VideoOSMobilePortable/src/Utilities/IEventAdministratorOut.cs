/*
 * Keyed client registry: AddClient takes the key by ref with a callback, RemoveClient returns the
 * client, and an indexer and Keys give access to the rest.
 */
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.Utilities
{
    public interface IEventAdministratorOut<TKey, TEvent, TClient>
    {
        void AddClient(ref TKey tKey, ClientEvent<TKey, TEvent> OnEvent, TClient tClient);
        TClient RemoveClient(TKey tKey);
        TClient this[TKey key] { get; set; }
        List<TKey> Keys { get; }
    }
}
