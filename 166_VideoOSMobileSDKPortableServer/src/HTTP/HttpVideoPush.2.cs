#region using statements

using VideoOS.Mobile.SDK.Portable.Server.Base;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    /// <summary>
    /// Push over plain http.
    /// </summary>
    internal class HttpVideoPush: HttpVideoPushBase
    {
        public HttpVideoPush(RequestStreamResponseUpload response, string extension, IConnectionEndPoint endPoint) :
            base(response, extension, endPoint, "http://")
        {
        }
    }
}
