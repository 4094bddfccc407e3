/*
 * Wraps the PTZ session details returned for a camera; the value may be null.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.SDK.Config;

namespace VideoOS.GatewayService.Command.Data
{
    public class PtzSessionInfoResponse : Response
    {
        [AllowNull]
        public PtzSessionInfo ptzSessionInfo { get; set; }
    }
}
