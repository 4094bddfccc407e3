/*
 * Event handler signature: a sender plus StateEventArgs of type T.
 */
namespace VideoOS.Mobile.Portable.Utilities {
    public delegate void StateEventHandler<T>(object sender, StateEventArgs<T> e);
}
