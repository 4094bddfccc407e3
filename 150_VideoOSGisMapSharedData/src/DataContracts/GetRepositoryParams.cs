/*
 * Request for a repository by Guid Key; the Key travels inside the DataProperties list that
 * ParamsRespBase builds just before serialization.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.GisMapSharedData.DataContracts.Attributes;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name="GetRepositoryParams", Namespace = GisMapCommandServiceClientInfo.RefNs)]
    public class GetRepositoryParams : ParamsRespBase
    {
        [DataProperty]
        public Guid Key { get; set; }
        public GetRepositoryParams()
        {
        }
    }
}
