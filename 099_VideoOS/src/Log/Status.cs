/*
 * Enumerates three outcome states.
 */
namespace VideoOS.Log
{
    public enum Status
    {
        /// <summary>
        /// As the first member, it equals zero and is the default value.
        /// </summary>
        StatusQuo,

        Success,

        Failure
    }
}
