/*
 * Models the SSDP NOTIFY ssdp:alive message as typed header properties on top of the generic SSDP
 * request. It is built either from values, through the public five-argument constructor, or by
 * TryParse from raw text, which needs the NOTIFY method and all seven required headers. Setters
 * are private, so the headers are fixed at construction.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Http.HttpMessage;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.Upnp.SsdpMessage
{
    /// <summary>
    /// This message is used to advertise a service/device to SSDP clients
    /// Valid NTS is ssdp:alive, all other values are invalid for discovery
    /// </summary>
    public class SsdpMessageAnnounce : SsdpMessageRequest
    {
        /// <summary>
        /// Private so that every value-built announce goes through the constructor below and starts
        /// with NTS set to ssdp:alive.
        /// </summary>
        private SsdpMessageAnnounce() :
            base(SsdpMessageMethod.Notify)
        {
            // mandatory
            Nts = SsdpConstants.NtsAlive;
        }

        /// <summary>
        /// Used by TryParse; the property getters read their header values from this request.
        /// </summary>
        public SsdpMessageAnnounce(HttpMessageRequest request) : base(request)
        {
        }

        /// <summary>
        /// Chaining to this() sets the method and NTS before the other headers are added.
        /// </summary>
        public  SsdpMessageAnnounce(string notificationType, int maxAge, string location, string server, string identifier) :
            this()
        {
            // mandatory
            Nt = notificationType;
            CacheControl = maxAge;
            Location = location;
            Server = server;
            Usn = identifier;
        }

        public int CacheControl
        {
            // Takes the text after the first '=', so "max-age=1800" gives 1800. A value without
            // '=' or with a non-numeric part throws instead of returning a default.
            get { return int.Parse(GetHeaderValue(SsdpConstants.CacheControl).Split("=".ToCharArray())[1]); }
            private set { AddHeader(SsdpConstants.CacheControl, string.Format(SsdpConstants.CacheControlFormat, value)); }
        }

        public string Location
        {
            get { return GetHeaderValue(SsdpConstants.Location); }
            private set { AddHeader(SsdpConstants.Location, value); }
        }

        public string Nt
        {
            get { return GetHeaderValue(SsdpConstants.Nt); }
            private set { AddHeader(SsdpConstants.Nt, value); }
        }

        public string Nts
        {
            get { return GetHeaderValue(SsdpConstants.Nts);}
            private set { AddHeader(SsdpConstants.Nts, value); }
        }

        public string Server
        {
            get { return GetHeaderValue(SsdpConstants.Server); }
            private set { AddHeader(SsdpConstants.Server, value); }
        }

        public string Usn
        {
            get { return GetHeaderValue(SsdpConstants.Usn); }
            private set { AddHeader(SsdpConstants.Usn, value); }
        }

        /// <summary>
        /// Headers that HttpMessageRequest.TryParse must find before a message is accepted as an
        /// announce.
        /// </summary>
        private static readonly List<string> _requiredParams = new List<string>
        {
            SsdpConstants.Host,
            SsdpConstants.CacheControl,
            SsdpConstants.Location,
            SsdpConstants.Nt,
            SsdpConstants.Nts,
            SsdpConstants.Server,
            SsdpConstants.Usn
        };
        public static List<string> RequiredParams { get { return _requiredParams; } }

        public static string MethodType { get { return SsdpMessageMethod.Notify.GetDescription(); } }

        /// <summary>
        /// Returns false with a null result both when the text is not a matching NOTIFY message and
        /// when parsing throws, because the catch swallows every exception.
        /// </summary>
        public static bool TryParse(string message, out SsdpMessageAnnounce messageRequest)
        {
            bool rslt = false;
            messageRequest = null;
            try
            {
                HttpMessageRequest httpRequest;
                if (HttpMessageRequest.TryParse(message, out httpRequest, MethodType, RequiredParams))
                {
                    messageRequest = new SsdpMessageAnnounce(httpRequest);
                    rslt = true;
                }
            }
            catch (Exception)
            {
            }
            return rslt;
        }
    }
}
