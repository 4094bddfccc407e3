/*
 * Gives read-only access to a data-contract object T, which must implement IUnknownDataProperties.
 */
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Interfaces
{
    /// <summary>
    /// T is covariant, so an implementer for a derived contract also serves a base contract.
    /// </summary>
    public interface IWcfObjectConvertible<out T> where T : IUnknownDataProperties
    {
        T WcfObject { get; }
    }
}
