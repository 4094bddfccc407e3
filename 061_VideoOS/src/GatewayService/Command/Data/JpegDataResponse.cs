/*
 * Carries one JPEG frame as Base64 text together with the time of that frame.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Cryptography;

namespace VideoOS.GatewayService.Command.Data
{
    public class JpegDataResponse : Response
    {
        public DateTime FrameDateTime { get; set; }    
       
        [AllowNull]
        public string JpegDataAsBase64 { get; set; }
    }
}
