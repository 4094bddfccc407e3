/*
 * States a VmoObject can hold, passed to its constructors; numbered explicitly from 0 (Pending) to
 * 5 (Deleted).
 */
namespace VideoOS.Management.Client
{
    public enum VmoObjectState
    {
        Pending = 0,
        Creating = 1,
        Existing = 2,
        Modified = 3,
        Moved = 4,
        Deleted = 5
    }
}
