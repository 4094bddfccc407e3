/*
 * Stands in for the repository service in tests. Only GetRepositoryAsync answers, returning an
 * empty TestRepositoryData. TestRepository is the repository type linked to that datagram by its
 * Datagram attribute, and it stores nothing and returns no data.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using VideoOS.GisMapCommunication.Repository;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Repository;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.DrarivelContext;

namespace VideoOS.RemoteClient.GisMapData.Repositories.Test
{
    [ExcludeFromCodeCoverage]
    public class RepositoriesDataTestClient : IRepositoryClient
    {
        public void Dispose()
        {

        }

        public AddRepositoryResp AddRepository(AddRepositoryParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<AddRepositoryResp> AddRepositoryAsync(AddRepositoryParams parameters)
        {
            throw new NotImplementedException();
        }

        public GetRepositoryResp GetRepository(GetRepositoryParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<GetRepositoryResp> GetRepositoryAsync(GetRepositoryParams parameters)
        {
            // Each call returns a new data object whose properties all have their default values.
            return Task.FromResult(new GetRepositoryResp
            {
                Repository = new TestRepositoryData()
            });
        }

        public UpdateRepositoryResp UpdateRepository(UpdateRepositoryParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<UpdateRepositoryResp> UpdateRepositoryAsync(UpdateRepositoryParams parameters)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Adds no members; it exists as a separate datagram type that the Datagram attribute on
    /// TestRepository can refer to.
    /// </summary>
    public class TestRepositoryData : RepositoryData
    {
    }

    [ExcludeFromCodeCoverage]
    [Datagram(typeof(TestRepositoryData))]
    public class TestRepository : Repository
    {
        public TestRepository(MapLayers.MapLayer hostMapLayer) : base(hostMapLayer)
        { }

        protected override Task SetDataAsync(byte[] data, UIContext context)
        {
            // The incoming bytes are ignored; a completed Task<bool> satisfies the Task return
            // type.
            return Task.FromResult(true);
        }

        protected override Task<byte[]> GetDataAsync(UIContext context)
        {
            // Always returns a new array of length 0.
            return Task.FromResult(new byte[] { });
        }
    }
}
