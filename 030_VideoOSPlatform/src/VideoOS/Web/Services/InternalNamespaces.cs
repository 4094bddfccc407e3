/*
 * Holds one internal string constant naming a service registration namespace.
 */
namespace VideoOS.Web.Services
{
    internal class InternalNamespaces
    {
        /// <summary>
        /// Being const, its value is compiled into every place that uses it.
        /// </summary>
        public const string ServiceRegistrationCommandService = "http://videoos.net/2/MeltaLioCSServiceRegistration";
    }
}
