/*
 * Holds XML namespace strings as string constants, grouped into one internal class for service
 * registration and another for the server and recorder command services.
 */
namespace VideoOS.Web.Services
{
    using System.ServiceModel;
    using System.Xml.Serialization;
    using VideoOS.Platform;
    
    
    internal class InternalNamespaces
    {
        
        /// <summary>
        /// As a const, this value is compiled into each caller, so changing it requires rebuilding
        /// those callers.
        /// </summary>
        public const string ServiceRegistrationCommandService = "http://videoos.net/2/MeltaLioCSServiceRegistration";
    }
    
    internal class Namespaces
    {
        
        public const string ServerCommandService = "http://videoos.net/2/MeltaLioCSServerCommand";
        
        public const string RecorderCommandService = "http://videoos.net/2/MeltaLioCSRecorderCommand";
    }
}
