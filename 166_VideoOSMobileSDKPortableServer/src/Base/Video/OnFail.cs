/*
 * Failure callback signature that carries the count of consecutive failures.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.Video
{
    public delegate void OnFail(int consecutiveFailCount);
}
