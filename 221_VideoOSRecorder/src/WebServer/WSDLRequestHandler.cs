/*
 * Serves one SOAP service's WSDL document, which is embedded as an assembly resource.
 * HandleRequest reads the request headers and answers a 100-continue if one is asked for. It then
 * loads the resource with the service namespace filled in, points its SOAP and SOAP 1.2 addresses
 * at the host the client used, and writes the XML back as a 200 response.
 */
using System;
using System.Net;
using System.IO;
using System.Xml;
using System.Reflection;

// Designed for use in a Windows Services application
namespace VideoOS.Recorder.WebServer
{
    internal sealed class WSDLRequestHandler : IRequestHandler
    {
        private WebConnection _connection;
        /// <summary>
        /// Volatile so that a Stop from another thread is seen here; it blocks only requests that
        /// start afterwards.
        /// </summary>
        private volatile bool _stopped;
        private string _resourcename;
        private string _servicenamespace;
        private string _uripath;

        public WSDLRequestHandler(WebConnection connection, string resourcename, string uripath, string servicenamespace)
        {
            _connection = connection;
            _resourcename = resourcename;
            _servicenamespace = servicenamespace;
            _uripath = uripath;
        }

        public void HandleRequest(IWebRequestReader requestReader)
        {
            if (requestReader is null) throw new ArgumentNullException("requestReader");
            
            if (_stopped)
                throw new System.InvalidOperationException("Request handler has been stopped");

            try
            {
                // Read and parse the HTTP headers
                requestReader.ReadMessageHeaders();
                _connection.CheckAndWrite100Continue(requestReader.MessageHeaders);
                
                XmlDocument doc = new XmlDocument();
                // The resource name gets the namespace prefix, so
                // "RecorderCommandService.WSDL.xml" is looked up as
                // "VideoOS.Recorder.WebServer.RecorderCommandService.WSDL.xml".
                using (StreamReader sr = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Recorder.WebServer." + _resourcename)))
                {
                    if (_servicenamespace == null)
                    {
                        doc.Load(sr);
                    }
                    else
                    {
                        var xmlString = sr.ReadToEnd();
                        // Every "{SERVICE_NAMESPACE}" placeholder in the raw text is replaced
                        // before parsing; a null namespace leaves the text unchanged.
                        xmlString = xmlString.Replace("{SERVICE_NAMESPACE}", _servicenamespace);
                        doc.LoadXml(xmlString);
                    }
                }

                // Any failure here except out-of-memory is swallowed, such as a missing Host
                // header or a missing address node. The document is then sent with whatever was
                // changed so far, and a missing SOAP 1.1 node also leaves the SOAP 1.2 node
                // unchanged.
                try
                {
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                    nsmgr.AddNamespace("soap", "http://schemas.xmlsoap.org/wsdl/soap/");
                    nsmgr.AddNamespace("soap12", "http://schemas.xmlsoap.org/wsdl/soap12/");
                    nsmgr.AddNamespace("wsdl", "http://schemas.xmlsoap.org/wsdl/");
                    string sAddress = "http://" + requestReader.MessageHeaders["host"].ToString() + _uripath;
                    XmlNode node = doc.SelectSingleNode("/wsdl:definitions/wsdl:service/wsdl:port/soap:address", nsmgr);
                    node.Attributes["location"].Value = sAddress.ToString();
                    XmlNode node12 = doc.SelectSingleNode("/wsdl:definitions/wsdl:service/wsdl:port/soap12:address", nsmgr);
                    node12.Attributes["location"].Value = sAddress.ToString();
                }
                catch (OutOfMemoryException)
                {
                  throw;
                }
                catch
                {
                }

                _connection.WriteHttpResult(200, "OK", "text/xml", doc.OuterXml, false);
            }
            catch(WebHttpException whe)
            {
                // Header errors reach the caller as a WebException that carries only the message.
                throw new WebException(whe.Message);
            }
            catch (WebException)
            {
                throw;
            }
        }

        public void Stop(bool waitForTermination)
        {
              _stopped = true;
        }
              
        /// <summary>
        /// Always false: this handler is not bound to any device.
        /// </summary>
        public bool IsHandlerForDevice(Guid idDevice)
        {
            return false;
        }

        public void Close()
        {
        }
    }
}
