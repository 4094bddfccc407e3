/*
 * Fetches a licence online in one call with SOAP 1.1. AcquireLicense writes a SOAP envelope that
 * carries the credentials and the Base64 licence request, and posts it through the injected
 * IHttpPost with a SOAPAction header and the configured timeout. It then reads the reply as XML
 * and returns the Base64-decoded content of its license element. A failed post becomes a
 * LicenseException marked as a communication failure. A reply without licence content becomes a
 * LicenseException that carries the AcquireLicenseResult text.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Common.Interfaces.Communication;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Diagnostics.Logging;
using VideoOS.Licensing;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// Online activation: sends the licence request to the activation service's AcquireLicense
    /// operation (SOAP 1.1) and returns the licence it answers with.
    /// </summary>
    internal sealed class LicenseActivationService : ILicenseActivationService
    {
        /// <summary>
        /// Serves three roles that must stay in step: the namespace of every request element, the
        /// namespace bound to the XPath prefix a when reading the reply, and the base of the
        /// SOAPAction header.
        /// </summary>
        private const string ActivationNamespace = "http://activation.example/License/Activation";

        private readonly IHttpPost _httpPost;
        private readonly ILog _logger;
        private readonly Uri _activationUrl;
        /// <summary>
        /// Passed unchanged to IHttpPost.Post and never checked here.
        /// </summary>
        private readonly int _timeout;

        public LicenseActivationService(IHttpPost httpPost, ILog logger, Uri activationUrl, int timeout)
        {
            // The three collaborators are required and fail at construction; only timeout goes
            // unchecked.
            _httpPost = httpPost ?? throw new ArgumentNullException(nameof(httpPost));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _activationUrl = activationUrl ?? throw new ArgumentNullException(nameof(activationUrl));
            _timeout = timeout;
        }

        public byte[] AcquireLicense(string userName, string password, byte[] request)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var sb = new StringBuilder();
            // The using block disposes the writer and so flushes it before sb is read; reading sb
            // inside the block could give a truncated envelope. OmitXmlDeclaration keeps the body
            // starting at Envelope.
            using (var writer = XmlWriter.Create(new StringWriter(sb), new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("soap", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                // Passing a null namespace makes XmlWriter look up the prefix soap, which the
                // Envelope element has just bound to the SOAP envelope namespace.
                writer.WriteStartElement("soap", "Body", null);
                writer.WriteStartElement("AcquireLicense", ActivationNamespace);
                // XmlWriter escapes the text, so credentials containing < or & stay well formed;
                // null credentials become empty elements.
                writer.WriteElementString("username", ActivationNamespace, userName ?? string.Empty);
                writer.WriteElementString("password", ActivationNamespace, password ?? string.Empty);
                writer.WriteElementString("additionalInformationXml", ActivationNamespace, string.Empty);
                // The binary request travels as Base64 text, and the license in the reply is
                // decoded the same way.
                writer.WriteElementString("licenseRequest", ActivationNamespace, Convert.ToBase64String(request));
                // Closes AcquireLicense, then Body, then Envelope, in the reverse order of
                // opening.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            string response;
            try
            {
                // The SOAPAction value is the namespace plus /AcquireLicense, wrapped in literal
                // double quotes as SOAP 1.1 headers are written.
                var headers = new NameValueCollection { { "SOAPAction", "\"" + ActivationNamespace + "/AcquireLicense\"" } };
                response = _httpPost.Post(_activationUrl, sb.ToString(), _timeout, headers, "VideoOS.LicenseActivation", "text/xml; charset=utf-8");
            }
            catch (Exception exception) when (!(exception is OutOfMemoryException))
            {
                _logger.LogError("License activation failed: {0}", exception.Message);
                throw new LicenseException("License activation server communication failed", LicenseErrorNumber.LicenseActivationServerCommunicationFailed, exception);
            }

            // With XmlResolver set to null, the reply cannot make the parser fetch external
            // resources. LoadXml sits outside the try, so a reply that is not XML reaches the
            // caller as an XmlException.
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(response);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("a", ActivationNamespace);
            // The // search finds license at any depth, so the SOAP wrapper elements around it
            // need no exact path; the first match in document order is used.
            XmlNode license = doc.SelectSingleNode("//a:license", ns);
            if (license == null || string.IsNullOrEmpty(license.InnerText))
            {
                // The result element's text, when present, goes into the exception message to say
                // why no licence came back.
                XmlNode result = doc.SelectSingleNode("//a:AcquireLicenseResult", ns);
                throw new LicenseException("No license received: " + (result?.InnerText ?? string.Empty), LicenseErrorNumber.GeneralLicenseError);
            }
            // Malformed Base64 makes Convert.FromBase64String throw FormatException.
            return Convert.FromBase64String(license.InnerText);
        }
    }
}
