/*
 * Supplies the port, connection limit and millisecond receive timeout used to build host
 * addresses, throttling and bindings.
 */
namespace VideoOS.ServiceHost.Common
{
    /// <summary>
    /// Interface for settings needed to create WS http bindings and service throttling.
    /// </summary>
    public interface IWebServiceSettings
    {
        int WebServicePort { get; }
        int ConcurrentConnections { get; }
        int ReceiveTimeout { get; }
    }
}
