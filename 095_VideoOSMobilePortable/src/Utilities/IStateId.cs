/*
 * Exposes an identifier of type TId for a state.
 */
namespace VideoOS.Mobile.Portable.Utilities
{
    public interface IStateId<TId>
    {
        TId Id { get; }
    }
}
