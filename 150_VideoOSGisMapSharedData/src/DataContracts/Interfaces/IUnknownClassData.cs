/*
 * Contract for objects that expose a settable UnknownTypeName string.
 */
namespace VideoOS.GisMapSharedData.DataContracts.Interfaces
{
    public interface IUnknownClassData { string UnknownTypeName { get; set; } }
}
