/*
 * Request contract holding one RepositoryData in Key, serialized with the explicit name
 * AddRepositoryParams under GisMapCommand.NS.
 */
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Repository;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "AddRepositoryParams", Namespace = GisMapCommand.NS)]
    public class AddRepositoryParams : ParamsRespBase
    {
        [DataProperty()]
        public RepositoryData Key { get; set; }
    }
}
