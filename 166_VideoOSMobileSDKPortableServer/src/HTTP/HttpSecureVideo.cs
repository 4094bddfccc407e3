/*
 * Marks the download as secured. HttpVideo's constructor reads the overridden IsSecured to pick a
 * secured client context, because C# dispatches virtual calls to overrides even during base
 * construction.
 */
#region using statements

using VideoOS.Mobile.SDK.Portable.Server.Base;

#endregion

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    internal class HttpSecureVideo : HttpVideo
    {
        public override bool IsSecured => true;

        public HttpSecureVideo(IRequestStreamResponseDownload response, string extension, IConnectionEndPoint endPoint): base(response, extension, endPoint)
        {
        }
    }
}
