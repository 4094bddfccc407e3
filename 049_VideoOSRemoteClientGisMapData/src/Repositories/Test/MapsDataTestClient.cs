/*
 * Stands in for the map service in tests, excluded from coverage. Only GetMap and GetMapAsync
 * answer, and both look the key up in Constants.MapsData(); every other method throws
 * NotImplementedException.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.GisMapCommunication.Map;
using VideoOS.GisMapSharedData.DataContracts;

namespace VideoOS.RemoteClient.GisMapData.Repositories.Test
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class MapsDataTestClient : IMapClient
    {
        public void Dispose()
        {
        }

        /// <summary>
        /// Because of Obsolete, code that calls this method gets a compiler warning.
        /// </summary>
        [Obsolete("Method will be removed from the IMapClient.")]
        public Task<AddMapResp> AddMapAsync(AddMapParams parameters)
        {
            throw new NotImplementedException();
        }

        #region Async Methods
        public Task<UpdateMapResp> UpdateMapAsync(UpdateMapParams parameters)
        {
            throw new NotImplementedException();
        }

        [Obsolete("Method will be removed from the IMapClient.")]
        public Task<BrowseMapsResp> BrowseMapsAsync(BrowseMapsParams parameters)
        {
            throw new NotImplementedException();
        }

        public Task<GetMapResp> GetMapAsync(GetMapParams parameters)
        {
            // First throws InvalidOperationException when no map has the key. Because the method
            // is not async, that exception is thrown directly to the caller rather than stored in
            // a task.
            var map = Constants.MapsData().First(i => i.Id == parameters.Key);
            return Task.FromResult(new GetMapResp
            {
                Map = map
            });
        }

        [Obsolete("Method will be removed from the IMapClient.")]
        public Task<DeleteMapResp> DeleteMapAsync(DeleteMapParams parameters)
        {
            throw new NotImplementedException();
        }
        #endregion
        #region Sync Methods
        [Obsolete("Method will be removed from the IMapClient.")]
        public AddMapResp AddMap(AddMapParams parameters)
        {
            throw new NotImplementedException();
        }

        public UpdateMapResp UpdateMap(UpdateMapParams parameters)
        {
            throw new NotImplementedException();
        }

        [Obsolete("Method will be removed from the IMapClient.")]
        public BrowseMapsResp BrowseMaps(BrowseMapsParams parameters)
        {
            throw new NotImplementedException();
        }

        public GetMapResp GetMap(GetMapParams parameters)
        {
            // Unlike GetMapAsync, FirstOrDefault leaves Map null for an unknown key instead of
            // throwing.
            return new GetMapResp
            {
                Map = Constants.MapsData().FirstOrDefault(i => i.Id == parameters.Key)
            };
        }

        [Obsolete("Method will be removed from the IMapClient.")]
        public DeleteMapResp DeleteMap(DeleteMapParams parameters)
        {
            throw new NotImplementedException();
        }

        #endregion

    }
}
