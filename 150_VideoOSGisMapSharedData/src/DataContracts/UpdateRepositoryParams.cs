/*
 * Request carrying one RepositoryData as Key, which may be any of its KnownType subclasses, as
 * data contract UpdateRepositoryParams.
 */
using System.Runtime.Serialization;

using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Repository;

namespace VideoOS.GisMapSharedData.DataContracts
{
    [DataContract(Name = "UpdateRepositoryParams", Namespace = MapCommand.XmlNamespace)]
    public class UpdateRepositoryParams : ParamsRespBase
    {
        [DataProperty]
        public RepositoryData Key { get; set; }
    }
}
