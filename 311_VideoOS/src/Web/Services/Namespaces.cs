/*
 * XML namespaces for web service contracts; the server command namespace matches the one the data
 * contracts use.
 */
namespace VideoOS.Web.Services
{
    internal class Namespaces
    {
        public const string ServerCommandService = "http://videoos.net/2/MeltaLioCSServerCommand";
        public const string RecorderCommandService = "http://videoos.net/2/MeltaLioCSRecorderCommand";
        public const string RecorderStatusService2 = "http://videoos.net/2/MeltaLioCSRecorderStatus2";
    }    
}
