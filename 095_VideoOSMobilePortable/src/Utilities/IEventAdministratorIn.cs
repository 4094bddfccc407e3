/*
 * Exposes an InputEvent delegate, OnEvent, through which one TEvent value is passed.
 */
namespace VideoOS.Mobile.Portable.Utilities
{
    public interface IEventAdministratorIn<TEvent>
    {
        InputEvent<TEvent> OnEvent { get; }
    }
}
