/*
 * RepositoryData.UnknownInstance returns this type; it adds only UnknownTypeName and is not in the
 * KnownType list.
 */
using VideoOS.GisMapSharedData.DataContracts.Interfaces;

namespace VideoOS.GisMapSharedData.DataContracts.Repository
{
    public class UnknownRepositoryData : RepositoryData, IUnknownClassData
    {
        public string UnknownTypeName { get; set; }
    }
}
