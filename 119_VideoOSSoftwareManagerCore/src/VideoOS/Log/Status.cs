/*
 * Three status values; StatusQuo is the zero default, followed by Success and Failure.
 */
namespace VideoOS.Log
{
    public enum Status
    {
        StatusQuo = 0,
        Success = 1,
        Failure = 2
    }
}
