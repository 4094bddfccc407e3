/*
 * Empty fault contract; it carries no data, so the fault is known by its type alone.
 */
namespace VideoOS.LogServer.WebService.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class QueryTimeoutFault
    {
    }
}
