/*
 * DrarivelKindData.UnknownInstance returns this type, which adds only an UnknownTypeName string.
 */
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Drarivel
{
    public class UnknownDrarivelKindData: DrarivelKindData, IUnknownClassData
    {
        public string UnknownTypeName { get; set; }
    }
}
