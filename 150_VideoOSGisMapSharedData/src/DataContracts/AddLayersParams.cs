/*
 * Batch form of AddLayerParams, carrying a Keys array of MapLayerData instead of a single Key.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddLayersParams", Namespace = GisMapCommand.NS)]
    public class AddLayersParams : ParamsRespBase
    {
        [DataProperty()]
        public MapLayerData[] Keys { get; set; }
    }
}
