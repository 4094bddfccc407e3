/*
 * Kind of incoming web request, with Unknown as the zero default. SOAP requests split into
 * command, status and status2, each with a WSDL variant, beside image server and diagnostics
 * requests.
 */
namespace VideoOS.Recorder.WebServer
{
    internal enum WebRequestType
    {
        Unknown = 0,
        ImageServer = 1,
        ImageServerHttp = 2,
        SoapCommand = 3,
        SoapCommandWSDL = 4,
        SoapStatus = 5,
        SoapStatusWSDL = 6,
        SoapStatus2 = 7,
        SoapStatus2WSDL = 8,
        DiagnosticsHtml = 9,
    }
}
