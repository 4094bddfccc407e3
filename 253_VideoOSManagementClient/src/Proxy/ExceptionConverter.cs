using System.ServiceModel;
using VideoOS.Management.Client.ViewerClient;

namespace VideoOS.Management.Client.Proxy
{
    /// <summary>
    /// Turns a fault from the management server into the client's exception: the fault code names
    /// the server's exception type, and the types that the object model catches are mapped to
    /// their own classes; every other fault becomes a VmoException with the server's message.
    /// </summary>
    internal static class ExceptionConverter
    {
        internal static VmoException ConvertException(FaultException ex)
        {
            string code = ex.Code != null ? ex.Code.Name : null;
            switch (code)
            {
                case "ViewNotFoundException":
                    return new ViewNotFoundException(ex.Message, ex);
                case "VideoWallNotFoundException":
                    return new VideoWallNotFoundException(ex.Message, ex);
                case "VideoWallPresetNotFoundException":
                    return new VideoWallPresetNotFoundException(ex.Message, ex);
                case "MonitorNotFoundException":
                    return new MonitorNotFoundException(ex.Message, ex);
                case "CustomPropertyNotFoundException":
                    return new CustomPropertyNotFoundException(ex.Message, ex);
                case "ServerGroupNotFoundException":
                    return new ServerGroupNotFoundException(ex.Message, ex);
                default:
                    return new VmoException(ex.Message, ex);
            }
        }
    }
}
