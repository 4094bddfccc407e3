/*
 * Callback receiving a key of type TKey and an event of type TEvent.
 */
namespace VideoOS.Mobile.Portable.Utilities
{
    public delegate void ClientEvent<TKey, TEvent>(TKey tKey, TEvent tEvent);
}
