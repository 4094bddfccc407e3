/*
 * Models the SSDP NOTIFY ssdp:byebye message that withdraws a device, with NT, NTS and USN as
 * typed headers. It can be built from a notification type and identifier, or parsed from text by
 * TryParse, which requires the NOTIFY method, NT and USN, and also a pass from
 * HttpMessageValidator.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Http.HttpMessage;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.Upnp.SsdpMessage
{
    public class SsdpMessageByeBye : SsdpMessageRequest
    {
        /// <summary>
        /// Every value-built byebye message carries NTS ssdp:byebye.
        /// </summary>
        public SsdpMessageByeBye() :
            base(SsdpMessageMethod.Notify)
        {
            // mandatory
            Nts = SsdpConstants.NtsByeBye;
        }

        /// <summary>
        /// Chaining to this() sets the method and NTS before NT and USN are added.
        /// </summary>
        public SsdpMessageByeBye(string notificationType, string identifier):
            this()
        {
            // mandatory
            Nt = notificationType;
            Usn = identifier;
        }

        public SsdpMessageByeBye(HttpMessageRequest httpMessage):base(httpMessage)
        {
            
        }

        public string Nt
        {
            get { return GetHeaderValue(SsdpConstants.Nt); }
            private set { AddHeader(SsdpConstants.Nt, value); }
        }

        public string Usn
        {
            get { return GetHeaderValue(SsdpConstants.Usn); }
            private set { AddHeader(SsdpConstants.Usn, value); }
        }

        public string Nts
        {
            get { return GetHeaderValue(SsdpConstants.Nts); }
            private set { AddHeader(SsdpConstants.Nts, value); }
        }

        /// <summary>
        /// Only NT and USN are required, so parsing does not check NTS here.
        /// </summary>
        private static readonly List<string> _requiredParams = new List<string>
        {
            SsdpConstants.Nt,
            SsdpConstants.Usn
        };
        public static List<string> RequiredParams { get { return _requiredParams; } }

        public static string MethodType { get { return SsdpMessageMethod.Notify.GetDescription(); } }

        public static bool TryParse(string message, out SsdpMessageByeBye messageRequest)
        {
            bool rslt = false;
            messageRequest = null;
            try
            {
                HttpMessageRequest httpRequest;
                // The header validator runs only after the method and the required headers have
                // matched; failing it returns false just like a parse failure.
                if (HttpMessageRequest.TryParse(message, out httpRequest, MethodType, RequiredParams))
                {
                    if (HttpMessageValidator.ValidateHeaders(httpRequest.Headers))
                    {
                        messageRequest = new SsdpMessageByeBye(httpRequest);
                        rslt = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return rslt;
        }
    }
}
