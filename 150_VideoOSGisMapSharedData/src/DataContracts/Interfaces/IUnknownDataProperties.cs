/*
 * Extends IUnknownInstance with a settable UnknownData array of DataProperty values.
 */
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.GisMapSharedData.DataContracts.Interfaces
{
    public interface IUnknownDataProperties : IUnknownInstance { DataProperty[] UnknownData { get; set; } }
}
