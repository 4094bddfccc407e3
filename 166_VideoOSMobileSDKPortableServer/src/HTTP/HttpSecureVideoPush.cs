#region using statements

using VideoOS.Mobile.SDK.Portable.Server.Base;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    /// <summary>
    /// Push over https; only the protocol prefix differs from HttpVideoPush.
    /// </summary>
    internal class HttpSecureVideoPush : HttpVideoPushBase
    {
        public HttpSecureVideoPush(RequestStreamResponseUpload response, string extension, IConnectionEndPoint endPoint) : 
            base(response, extension, endPoint, "https://")
        {
        }
    }
}
