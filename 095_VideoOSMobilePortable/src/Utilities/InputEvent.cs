/*
 * Callback taking a single event of type TEvent.
 */
namespace VideoOS.Mobile.Portable.Utilities
{
    public delegate void InputEvent<TEvent>(TEvent tEvent);
}
