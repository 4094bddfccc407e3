/*
 * Implementers keep a reference count that paired calls raise and lower.
 */
namespace VideoOS.Common.Integration.Media
{
    public interface IReferenceCounted
    {
        void IncrementReferenceCount();

        void DecrementReferenceCount();
    }
}
