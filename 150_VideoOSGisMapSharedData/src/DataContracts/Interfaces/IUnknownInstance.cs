/*
 * Contract that exposes a read-only IUnknownClassData through UnknownInstance.
 */
namespace VideoOS.GisMapSharedData.DataContracts.Interfaces
{
    public interface IUnknownInstance { IUnknownClassData UnknownInstance { get; } }
}
