/*
 * Reply holding one RepositoryData under Repository, a [DataProperty] that ParamsRespBase packs
 * into its DataProperties list rather than writing it as a data member.
 */
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Repository;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "GetRepositoryResp", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetRepositoryResp : ParamsRespBase
    {
        [DataProperty]
        public RepositoryData Repository { get; set; }
        public GetRepositoryResp()
        {
        }
    }
}
