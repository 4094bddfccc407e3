/*
 * Handles one SOAP 1.1 or 1.2 request over HTTP for the recorder web server, and gives derived
 * classes the shared steps around their own method dispatch. HandleRequest reads the headers and
 * body, loads the envelope and checks the body's namespace. It answers GetVersion directly; every
 * other call must carry a token, which is validated into the shared _activeSTI before the abstract
 * ExecuteFunction writes the method's result between the response prologue and epilogue. Every
 * failure becomes a SoapException whose detail holds ErrorNumber and SubErrorNumber elements.
 * HandleRequest then serializes it as a fault body with status 500, or 503 with an optional
 * Retry-After header.
 */
using System;
using System.Net;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Web.Services.Protocols;
using System.Web.Security;

using VideoOS.Platform;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Exceptions;
using VideoOS.Common.Integration.EventMetaData;
using VideoOS.Common.Integration.MediaHashHandling;

using Microsoft.Extensions.Logging;

using VideoOS.IO.Drivers.DRARIVELDriverFramework;

namespace VideoOS.Recorder.WebServer
{
	/// <summary>Summary description for SOAPRequestHandlerBase.</summary>
	abstract internal class SOAPRequestHandlerBase : IRequestHandler
    {
		/// <summary>
		/// Version-neutral fault kinds; PrepareSoapExceptionData maps each one to the SOAP 1.1 or
		/// SOAP 1.2 qualified fault code that matches the request.
		/// </summary>
		enum FaultCode
		{
			Server,
			Client,
			VersionMismatch,
			MustUnderstand
		};

        /// <summary>
        /// Thrown inside HandleRequest's inner try when ExecuteFunction reports an unsupported
        /// method; it is caught there and turned into a Server fault with error number 40000
        /// carrying its message.
        /// </summary>
        [Serializable]
        internal class MethodHandlingException : Exception
        {
            public MethodHandlingException()
            {
            }

            public MethodHandlingException(string message) : base(message)
            {
            }

            public MethodHandlingException(string message, Exception inner) : base(message, inner)
            {
            }

            protected MethodHandlingException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Namespace that the first child of the request body must use, and the default namespace
        /// written on the response element.
        /// </summary>
        private string _soapVersionNS;
        private IWebConnection _connection;

        // Variables shared between threads (read)
        protected volatile bool _stopped = false;

        /// <summary>
        /// Source of the security provider that CheckToken uses to turn a token string into a
        /// security token.
        /// </summary>
        protected IRecorderEnvironment _recorderEnvironment;

        // STI is shared between threads (read/write)!
        protected SecurityToken _activeSTI = null;

		/// <summary>
		/// Writes the body of the named method's response into responseWriter and returns false
		/// when the method is unknown, which HandleRequest turns into a 40000 fault.
		/// </summary>
		abstract protected bool ExecuteFunction(XmlNode node, string requestNS, XmlWriter responseWriter);
        /// <summary>
        /// Number written unchanged as the GetVersionResult of a GetVersion call, which needs no
        /// token.
        /// </summary>
        abstract protected int GetVersion();

		public SOAPRequestHandlerBase(IWebConnection connection, IRecorderEnvironment recorderEnvironment, string soapVersionNS)
		{
            this._connection = connection;
            _recorderEnvironment = recorderEnvironment;
            this._soapVersionNS = soapVersionNS;
		}

		public virtual void HandleRequest(IWebRequestReader requestReader)
		{
            if (requestReader == null)
                throw new ArgumentNullException("requestReader");

            // Stop only sets this flag, so the check applies to requests that start later; a
            // request already past this point runs to its end.
            if (_stopped)
                throw new InvalidOperationException("Request handler has been stopped");

            _connection.RequestKeepAlive();

			// Stays Unknown until the Content-Type is recognised, so faults raised before that
			// point are built with SOAP 1.1 fault codes by PrepareSoapExceptionData.
			SoapVersion soapVersion = SoapVersion.Unknown; // for default error response

			try
            {
                requestReader.ReadMessageHeaders();
                // Must run after the headers are read and before the body: a client that sent
                // Expect: 100-continue holds back the body until it gets the interim reply, and
                // GetContentData would otherwise wait for data that never arrives.
                _connection.CheckAndWrite100Continue(requestReader.MessageHeaders);

                string contentType = requestReader.MessageHeaders["Content-Type"];
                // Ordinal substring match, so a value with parameters such as a charset still
                // matches; text/xml is tested first and selects SOAP 1.1.
                if (contentType.IndexOf("text/xml", StringComparison.Ordinal) > -1)
				    soapVersion = SoapVersion.Soap11;
                else if (contentType.IndexOf("application/soap+xml", StringComparison.Ordinal) > -1)
                    soapVersion = SoapVersion.Soap12;
                else
                    throw RaiseSoapException("Unknown soap version", 10003, FaultCode.Client, SoapVersion.Unknown);

				byte[] data = GetContentData(requestReader, soapVersion);

				XmlDocument doc = new XmlDocument();
				// With no resolver the parser does not fetch external DTDs or entities named by
				// the request document.
				doc.XmlResolver = null;
				MemoryStream ms = new MemoryStream(data);
				doc.Load(ms);

				XmlNamespaceManager nsMgr = new XmlNamespaceManager(doc.NameTable);
                // The "sp" prefix is bound to only one envelope namespace, so a body wrapped in
                // the other version's envelope finds no Envelope/Body node and gets the "Invalid
                // soap message" fault.
                if (soapVersion == SoapVersion.Soap11)
                {
				    nsMgr.AddNamespace("sp", "http://schemas.xmlsoap.org/soap/envelope/");
                }
                else if (soapVersion == SoapVersion.Soap12)
                {
                    nsMgr.AddNamespace("sp", "http://www.w3.org/2003/05/soap-envelope");
                }

				// The first child of Body is the method element; its local name selects the
				// method, and its namespace is the request namespace.
				XmlNode node = doc.SelectSingleNode("sp:Envelope/sp:Body", nsMgr);
				if (node != null)
					node = node.FirstChild;
				
				if (node == null)
                    throw RaiseSoapException("Invalid soap message", 10002, FaultCode.Client, soapVersion);

				string requestNS = node.NamespaceURI;

                // The method's namespace must equal the one passed to the constructor exactly,
                // otherwise a VersionMismatch fault with error number 10001 is returned.
                if (_soapVersionNS != requestNS)
					throw RaiseSoapException("Version mismatch", 10001, FaultCode.VersionMismatch, soapVersion);

                XmlNode tokenNode;
                // GetVersion is answered before the token lookup, so it is the only call that
                // works without a token.
                if (node.LocalName == "GetVersion")
                {
                    StringBuilder result = new StringBuilder(256);
                    XmlTextWriter responseWriter = new XmlTextWriter(new StringWriter(result, CultureInfo.InvariantCulture));
                    InitializeResponse(responseWriter, soapVersion, node.LocalName);

                    responseWriter.WriteRaw("<GetVersionResult>" + GetVersion().ToString(CultureInfo.InvariantCulture) + "</GetVersionResult>");

                    FinalizeResponse(responseWriter, soapVersion, node.LocalName);

                    WriteSoapResult(soapVersion, 200, "OK", result.ToString());
                    return;
                }

                // Looks for a child element named token in the request namespace; a token element
                // in any other namespace is treated as missing.
                tokenNode = node["token", requestNS];
                if (tokenNode == null)
                    throw RaiseSoapException("No token supplied", 20001, TokenSubErrorCodes.NoToken, FaultCode.Client, soapVersion);

				// CheckToken also stores the resolved token in _activeSTI, so that field is set
				// before ExecuteFunction runs for this request.
				switch(CheckToken(tokenNode.InnerText))
                {
                case TokenStatus.Invalid:
                    throw RaiseSoapException("Token invalid", 20001, TokenSubErrorCodes.TokenInvalid, FaultCode.Client, soapVersion);
                case TokenStatus.Expired:
                    throw RaiseSoapException("Token expired", 20001, TokenSubErrorCodes.TokenExpired, FaultCode.Client, soapVersion);
                case TokenStatus.Unavailable:
                    // Raises a 503 fault with a Retry-After value of 10 instead of a client fault,
                    // because the token could not be checked rather than being wrong.
                    throw RaiseServiceUnavailableException("Token could not be validated at this time", 20001, TokenSubErrorCodes.TokenUnavailable, FaultCode.Client, soapVersion, 10);
                case TokenStatus.Ok:
                // Any status not listed above is handled the same way as Ok and goes on to run the
                // method.
                default:
                    // The response is built into a string first and written only after
                    // FinalizeResponse succeeds, so a failure partway through produces a fault
                    // instead of a half-written envelope.
                    try
					{
                        StringBuilder result = new StringBuilder(256);
                        XmlTextWriter responseWriter = new XmlTextWriter(new StringWriter(result, CultureInfo.InvariantCulture));
                        InitializeResponse(responseWriter, soapVersion, node.LocalName);

                        // execute function
						bool supportedFunction = ExecuteFunction(node, requestNS, responseWriter);
						if (!supportedFunction)
                            throw new MethodHandlingException("Method '" + node.LocalName + "' not supported");

						FinalizeResponse(responseWriter, soapVersion, node.LocalName);

                        WriteSoapResult(soapVersion, 200, "OK", result.ToString());
					}
                    catch (MethodHandlingException e)
                    {
                        throw RaiseSoapException(e.Message, 40000, FaultCode.Server, soapVersion);
                    }
                    catch (PtzException e)
                    {
                        throw RaiseSoapException(e.Message, 40295, (int)e.ErrorDetail, FaultCode.Server, soapVersion);
                    }
                    catch (MediaStorageReaderException e)
                    {
                        // WaitOnRetry decides whether the 503 reply carries a Retry-After of 10 or
                        // no Retry-After header at all.
                        throw RaiseServiceUnavailableException("Media not available at this time", 30001, 0, FaultCode.Server, soapVersion, e.WaitOnRetry ? 10 : 0);
                    }
                    catch (OutOfMemoryException)
                    {
                        // Rethrown unchanged so that running out of memory is not reported as a
                        // fault; the outer catches do not match it, so it leaves HandleRequest.
                        throw;
                    }
					catch (Exception e)
					{
                        WebServer.Logger.LogError("SOAPRequesthandlerBase.HandleRequest: Exception: {Exception}", e);
						throw RaiseSoapException("Error processing message", 10000, FaultCode.Server, soapVersion);
					}
            		break;

                } // switch
			}
			catch (WebHttpException e)
            {
                // Leaves as a WebException to the caller, and no SOAP fault body is written here.
                throw new WebException(e.Message);
			}
            catch (ServiceUnavailableException e)
            {
                string result = SerializeSoapException(soapVersion, e);
                WebServer.Logger.LogWarning("SOAPRequesthandlerBase.HandleRequest: Service unavailable exception, SOAP fault: {SOAPFault}", result);

                // The Retry-After header is sent only for a positive value; zero means the client
                // gets a plain 503.
                if (e.RetryAfter > 0)
                    WriteSoapResult(soapVersion, 503, "Service Unavailable", result, WebConnection.HttpHeaderRetryAfter, e.RetryAfter.ToString(CultureInfo.InvariantCulture));
                else
                    WriteSoapResult(soapVersion, 503, "Service Unavailable", result);
            }
            catch (SoapException se)
            {
                string result = SerializeSoapException(soapVersion, se);
                WebServer.Logger.LogWarning("SOAPRequesthandlerBase.HandleRequest: SOAP exception, SOAP fault: {SOAPFault}", result);

                WriteSoapResult(soapVersion, 500, "Internal Error", result);
            }
		}
		// HandleRequest()

		private static byte[] GetContentData(IWebRequestReader requestReader, SoapVersion soapVersion)
		{
            // Starting size of the body buffer; smaller bodies are read into a buffer of exactly
            // their length.
            const int initialBufferSize = 64 * 1024;

            // A missing header converts to 0; a negative value is rejected as a client fault.
            int length = Convert.ToInt32(requestReader.MessageHeaders["Content-Length"], CultureInfo.InvariantCulture);
            if (length < 0)
                throw RaiseSoapException("Content-Length is not valid", 10000, FaultCode.Client, soapVersion);

            // The buffer grows as content arrives, up to the announced length
            byte[] data = new byte[Math.Min(length, initialBufferSize)];
			int pos = 0;
			do
			{
				// The buffer doubles when it is full, capped at the announced length; for a length
				// of 200000 it goes 65536, then 131072, then 200000.
				if (pos == data.Length)
					Array.Resize(ref data, (int)Math.Min((long)length, (long)data.Length * 2));

				int read = requestReader.ReadBytes(data, pos, data.Length - pos);
				// A read of zero bytes before the announced length is reached means the body ended
				// early, and this is reported as an invalid Content-Length.
				if (read == 0)
                    throw RaiseSoapException("Content-Length is not valid", 10000, FaultCode.Client, soapVersion);

				pos += read;
			}
			while (pos < length);
			// Once pos reaches the announced length the loop stops, so the array holds exactly the
			// announced number of bytes.
			return data;
		}

        /// <summary>
        /// Builds the fault envelope by hand for the request's SOAP version, using the code,
        /// message and detail element set up in PrepareSoapExceptionData; any other version throws
        /// SoapVersionApplicationException.
        /// </summary>
        private static string SerializeSoapException(SoapVersion soapVersion, SoapException soapEx)
        {
            StringBuilder sb = new StringBuilder();
            switch (soapVersion)
            {
                case SoapVersion.Soap11:
                    sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                    "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                    "<soap:Body>");
                    sb.Append("<soap:Fault>");
                    // Code.Name is written under the soap prefix, which this envelope binds to the
                    // SOAP 1.1 namespace that the 1.1 fault codes belong to.
                    sb.Append("<faultcode>soap:").Append(soapEx.Code.Name).Append("</faultcode>");
                    sb.Append("<faultstring>").Append(soapEx.Message).Append("</faultstring>");
                    // Adds the detail element with ErrorNumber and, when it is not zero,
                    // SubErrorNumber.
                    sb.Append(soapEx.Detail.OuterXml);
                    sb.Append("</soap:Fault>");
                    sb.Append("</soap:Body></soap:Envelope>");
                    break;
                case SoapVersion.Soap12:
                    sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                    "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:soap=\"http://www.w3.org/2003/05/soap-envelope\">" +
                    "<soap:Body>");
                    sb.Append("<soap:Fault>");
                    // SOAP 1.2 puts the code in Code/Value and the message in Reason/Text, where
                    // SOAP 1.1 uses the faultcode and faultstring elements.
                    sb.Append("<soap:Code><soap:Value>soap:").Append(soapEx.Code.Name).Append("</soap:Value></soap:Code>");
                    sb.Append("<soap:Reason><soap:Text xml:lang=\"en\">").Append(soapEx.Message).Append("</soap:Text></soap:Reason>");
                    sb.Append(soapEx.Detail.OuterXml);
                    sb.Append("</soap:Fault>");
                    sb.Append("</soap:Body></soap:Envelope>");
                    break;
                default:
                    throw new SoapVersionApplicationException("Unexpected soap version");
            }
            
            return sb.ToString();
        }

		public virtual void Stop(bool waitForTermination)
		{
			this._stopped = true;
		}

        /// <summary>
        /// This handler never claims a device.
        /// </summary>
        public bool IsHandlerForDevice(Guid idDevice)
        {
            return false;
        }

        public virtual void Close()
        {
        }

        /// <summary>
        /// Writes the XML declaration, envelope, Body and the opening methodName + "Response"
        /// element in the handler's namespace; FinalizeResponse must close the same elements with
        /// the same version and name.
        /// </summary>
        private void InitializeResponse(XmlWriter responseWriter, SoapVersion soapVersion, string methodName)
        {
            switch (soapVersion)
            {
                case SoapVersion.Soap11:
                    responseWriter.WriteRaw("<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                        "<soap:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"" +
                        " xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"" +
                        " xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                        "<soap:Body>" + "<" + methodName + "Response xmlns=\"" + _soapVersionNS + "\">");
                    break;
                case SoapVersion.Soap12:
                    // SOAP 1.2 replies use the soap12 prefix, which FinalizeResponse repeats when
                    // it closes them.
                    responseWriter.WriteRaw("<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                        "<soap12:Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"" +
                        " xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"" +
                        " xmlns:soap12=\"http://www.w3.org/2003/05/soap-envelope\">" +
                        "<soap12:Body>" + "<" + methodName + "Response xmlns=\"" + _soapVersionNS + "\">");
                    break;
                default:
                    throw new SoapVersionApplicationException("Unexpected soap version");
            }
        }

        private void FinalizeResponse(XmlWriter responseWriter, SoapVersion soapVersion, string methodName)
        {
            switch (soapVersion)
            {
                case SoapVersion.Soap11:
                    responseWriter.WriteRaw("</" + methodName + "Response>" +
                        "</soap:Body>" +
                        "</soap:Envelope>");
                    break;
                case SoapVersion.Soap12:
                    responseWriter.WriteRaw("</" + methodName + "Response>" +
                        "</soap12:Body>" +
                        "</soap12:Envelope>");
                    break;
                default:
                    throw new SoapVersionApplicationException("Unexpected soap version");
            }
        }

        private void WriteSoapResult(SoapVersion soapVersion, int status, string reasonPhrase, string body)
        {
            _connection.WriteSoapResult(soapVersion, status, reasonPhrase, body);
        }

        /// <summary>
        /// Same as the plain overload but passes one extra HTTP header, which HandleRequest uses
        /// for Retry-After.
        /// </summary>
        private void WriteSoapResult(SoapVersion soapVersion, int status, string reasonPhrase, string body, string headerName, string headerValue)
        {
            NameValueCollection additionalHeaders = new NameValueCollection();
            additionalHeaders.Add(headerName, headerValue);
            _connection.WriteSoapResult(soapVersion, status, reasonPhrase, body, additionalHeaders);
        }

        private static SoapException RaiseSoapException(string errorMessage, int errorNumber, FaultCode code, SoapVersion soapVersion)
        {
            return RaiseSoapException(errorMessage, errorNumber, 0, code, soapVersion);
        }

        /// <summary>
        /// Returns the exception instead of throwing it so callers can write "throw Raise...",
        /// which lets the compiler see that the path ends.
        /// </summary>
        private static SoapException RaiseSoapException(string errorMessage, int errorNumber, int subErrorNumber, FaultCode code, SoapVersion soapVersion)
        {
            // Create the SoapException
            XmlQualifiedName faultCodeLocation;
            XmlNode rootNode;
            PrepareSoapExceptionData(errorNumber, subErrorNumber, code, soapVersion, out faultCodeLocation, out rootNode);

            SoapException se = new SoapException(errorMessage, faultCodeLocation, "", rootNode);

            return se;
        }

        private static SoapException RaiseServiceUnavailableException(string errorMessage, int errorNumber, int subErrorNumber, FaultCode code, SoapVersion soapVersion, int retryAfter = 0)
        {
            XmlQualifiedName faultCodeLocation;
            XmlNode rootNode;
            PrepareSoapExceptionData(errorNumber, subErrorNumber, code, soapVersion, out faultCodeLocation, out rootNode);

            ServiceUnavailableException se = new ServiceUnavailableException(errorMessage, faultCodeLocation, "", rootNode, retryAfter);

            return se;
        }

        /// <summary>
        /// Server, and any value not listed, map to ServerFaultCode for SOAP 1.1 and
        /// ReceiverFaultCode for SOAP 1.2; a SOAP version other than 1.2 always gets the 1.1 codes.
        /// </summary>
        private static void PrepareSoapExceptionData(int errorNumber, int subErrorNumber, FaultCode code, SoapVersion soapVersion, out XmlQualifiedName faultCodeLocation, out XmlNode rootNode)
        {
            faultCodeLocation = null;
            switch (code)
            {
                case FaultCode.Client:
                    if (soapVersion == SoapVersion.Soap12)
                        faultCodeLocation = Soap12FaultCodes.SenderFaultCode;
                    else
                        faultCodeLocation = SoapException.ClientFaultCode;
                    break;
                case FaultCode.VersionMismatch:
                    if (soapVersion == SoapVersion.Soap12)
                        faultCodeLocation = Soap12FaultCodes.VersionMismatchFaultCode;
                    else
                        faultCodeLocation = SoapException.VersionMismatchFaultCode;
                    break;
                case FaultCode.MustUnderstand:
                    if (soapVersion == SoapVersion.Soap12)
                        faultCodeLocation = Soap12FaultCodes.MustUnderstandFaultCode;
                    else
                        faultCodeLocation = SoapException.MustUnderstandFaultCode;
                    break;
                default:
                    if (soapVersion == SoapVersion.Soap12)
                        faultCodeLocation = Soap12FaultCodes.ReceiverFaultCode;
                    else
                        faultCodeLocation = SoapException.ServerFaultCode;
                    break;
            }
            // A throwaway document only acts as the factory that owns the new detail nodes.
            XmlDocument dummyDoc = new XmlDocument();
            // The detail element uses the name and namespace that SoapException expects for its
            // Detail node.
            rootNode = dummyDoc.CreateNode(XmlNodeType.Element, SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);

            XmlNode errorNumberNode = dummyDoc.CreateNode(XmlNodeType.Element, "ErrorNumber", "");
            errorNumberNode.InnerText = errorNumber.ToString(CultureInfo.InvariantCulture);
            rootNode.AppendChild(errorNumberNode);

            // A sub-error number of zero means none, so the element is left out; for example,
            // "Token expired" carries ErrorNumber 20001 together with its token sub-code.
            if (subErrorNumber != 0)
            {
                XmlNode subErrorNumberNode = dummyDoc.CreateNode(XmlNodeType.Element, "SubErrorNumber", "");
                subErrorNumberNode.InnerText = subErrorNumber.ToString(CultureInfo.InvariantCulture);
                rootNode.AppendChild(subErrorNumberNode);
            }
        }

        //
        // Token checking!
        //

        private TokenStatus CheckToken(string token)
        {
            TokenStatus status;
            // Overwrites the field that all threads share on every checked request, so a derived
            // class reads whichever token was stored last.
            _activeSTI = _recorderEnvironment.SecurityProvider.GetSecurityToken(token, out status);

            return status;
        }

        protected string ConvertToSoapTimeStr(DateTime dt)
        {
            // The "o" round-trip pattern gives an ISO 8601 timestamp with fractional seconds and
            // the Kind-dependent offset or Z suffix.
            return string.Format(CultureInfo.InvariantCulture, "{0:o}", dt);
        }

        protected string ConvertToSoapBoolStr(bool b)
        {
            // Lower-case literals, as xsd:boolean expects.
            return b?"true":"false";
        }

        protected string ConvertToSoapIOStateStr(IOState state)
        {
            string ret;
            switch (state)
            {
                case IOState.Activated:
                    ret = "Activated";
                    break;

                case IOState.Deactivated:
                    ret = "Deactivated";
                    break;

                // Any state not named above is also reported as NotAvailable.
                case IOState.NotAvailable:
                default:
                    ret = "NotAvailable";
                    break;
            }

            return ret;
        }

		protected static string ParameterMissingExceptionText(string parameterName)
		{
            // For example, "cameraId" gives "Parameter 'cameraId' not specified."
            return string.Format(CultureInfo.InvariantCulture, "Parameter '{0}' not specified.", parameterName);
		}
    }
}
