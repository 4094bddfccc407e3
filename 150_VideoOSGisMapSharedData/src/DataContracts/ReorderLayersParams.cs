/*
 * Request carrying the layers to reorder as an array of MapLayerBrowseData under Keys, packed into
 * the base class's DataProperties list.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name="ReorderLayersParams", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class ReorderLayersParams : ParamsRespBase
    {
        [DataProperty]
        public MapLayerBrowseData[] Keys { get; set; }

        public ReorderLayersParams()
        {
        }
    }
}
