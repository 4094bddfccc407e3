/*
 * Lists the top-level GIS maps of a map client and turns each returned map into a GisBrowseMap
 * tagged with the master site's server id. Both constructors only null-check their argument and
 * store a client, either taken from the model or passed in directly. Both browse methods send a
 * new BrowseMapsParams and read EnvironmentManager at call time. The synchronous path keeps the
 * order the client returned, while the asynchronous path sorts by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.GisMapCommunication.Map;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.Platform;
using VideoOS.RemoteClient.GisMapData.Annotations;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.GisMapData.Browse
{
    public class GisMapsBrowseManager
    {
        #region Constructors
        public GisMapsBrowseManager([NotNull] IGisMapModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            MapClient = model.MapClient;
        }

        internal GisMapsBrowseManager([NotNull] IMapClient mapClient)
        {
            if (mapClient == null)
            {
                throw new ArgumentNullException("mapClient");
            }
            MapClient = mapClient;
        }
        #endregion Constructors

        #region Properties
        private IMapClient MapClient { get; set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Browses for the list of top level GisMaps
        /// </summary>
        /// <returns>The list of the upper level GisMaps</returns>
        public List<GisBrowseMap> GetBrowseMaps()
        {
            var foundMaps = MapClient.BrowseMaps(new BrowseMapsParams()).Maps;
            // Read once per call, so every map in the result gets the same server id.
            var serverId = EnvironmentManager.Instance.MasterSite.ServerId;
            return foundMaps.Select(dataItem => new GisBrowseMap { Id = dataItem.Id, Name = dataItem.Name, Note = dataItem.Note, ServerId = serverId }).ToList();
        }

        /// <summary>
        /// Asynchronously runs request for the Browse Maps.
        /// </summary>
        public async Task<List<GisBrowseMap>> GetBrowseMapsAsync()
        {
            var response = await MapClient.BrowseMapsAsync(new BrowseMapsParams());
            var serverId = EnvironmentManager.Instance.MasterSite.ServerId;
            // OrderBy is stable, so returned names B, A1, A2 keep A1 before A2.
            return response.Maps.Select(
                dataItem => new GisBrowseMap { Id = dataItem.Id, Name = dataItem.Name, Note = dataItem.Note, ServerId = serverId}).OrderBy(x => x.Name).ToList();
        }
        #endregion Methods
    }
}
