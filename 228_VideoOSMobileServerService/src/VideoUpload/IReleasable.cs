/*
 * Contract for any object that exposes a single Release method.
 */
namespace VideoOS.Mobile.Server.Service.VideoUpload
{
    internal interface IReleasable
    {
        void Release();
    }
}
