/*
 * DrarivelItemData subclass marked IUnknownClassData that adds only an UnknownTypeName string.
 */
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Drarivel
{
    public class UnknownDrarivelItemData: DrarivelItemData, IUnknownClassData
    {
        public string UnknownTypeName { get; set; }
    }
}
