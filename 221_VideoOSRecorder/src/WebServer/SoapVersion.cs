/*
 * SOAP version of a request, as given to WriteSoapResult; Unknown is the zero default.
 */
namespace VideoOS.Recorder.WebServer
{
    internal enum SoapVersion
    {
        Unknown = 0,
        Soap11 = 1,
        Soap12 = 2,
    }
}
