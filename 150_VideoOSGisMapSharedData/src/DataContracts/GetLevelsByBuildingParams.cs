/*
 * Request for the levels of one building given by Guid Key; ParamsRespBase packs the value into
 * its DataProperties list when serialized.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetLevelsByBuildingParams", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetLevelsByBuildingParams : ParamsRespBase
    {
        [DataProperty]
        public Guid Key { get; set; }   // Building to retrieve levels for..
        public GetLevelsByBuildingParams()
        {
        }
    }
}
