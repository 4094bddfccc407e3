/*
 * Request carrying the levels to reorder as an array of MapLevelData under Keys, packed into the
 * base class's DataProperties list.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name="ReorderLevelsParams", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class ReorderLevelsParams : ParamsRespBase
    {
        [DataProperty]
        public MapLevelData[] Keys { get; set; }

        public ReorderLevelsParams()
        {
        }
    }
}
