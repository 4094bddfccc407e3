/*
 * Entry for an update response's UnsupportedData array, giving a name and a data type string;
 * UnsupportedProperty and UnsupportedType each add a Guid.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Unsupported
{
    [ClassDataProperty("UnsupportedData")]
    public class UnsupportedData : IUnknownDataProperties
    {
        [DataProperty]
        public string Name { get; set; }
        [DataProperty]
        public string DataType { get; set; }
        /// <summary>
        /// This property has no DataProperty tag and no JSON attribute, so ClassDataPropertyUtil
        /// skips it.
        /// </summary>
        public DataProperty[] UnknownData { get; set; }
        IUnknownClassData IUnknownInstance.UnknownInstance => new UnknownUnsupportedData();
    }
}
