/*
 * Provides legacy map lookups for the GIS map layer, installed once as LegacyMapManager.Instance
 * through Initialize. GetMapByMapId finds the configuration host for a server id and returns null
 * when there is none.
 */
using System;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.GisMap.Environment.Data;
using VideoOS.EventServer.GisMap.Interface;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.EventServer.Maps.Domain.Dto;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.EventServer.Maps.Domain.Repository;

namespace VideoOS.EventServer.GisMap.Environment
{
    public class GisMapLegacyMapManager : LegacyMapManager
    {
        private readonly IVisualElementManager _visualElementManager;
        private readonly IServerConfigManager _serverConfigManager;

        public GisMapLegacyMapManager(IVisualElementManager visualElementManager, IServerConfigManager serverConfigManager)
        {
            _visualElementManager = visualElementManager;
            _serverConfigManager = serverConfigManager;
        }

        /// <summary>
        /// Only the first call installs an instance; later calls are ignored.
        /// </summary>
        public static void Initialize(IVisualElementManager visualElementManager, IServerConfigManager serverConfigManager)
        {
            if (LegacyMapManager.Instance == null)
            {
                LegacyMapManager.Instance = new GisMapLegacyMapManager(visualElementManager, serverConfigManager);
            }
        }

        /// <summary>
        /// Maps on the default host are fetched as visual elements for the converted users and
        /// wrapped with the host's default URI authority; a MapServiceFaultException gives null.
        /// For any other host no fetch is made, and the item holds only the map id and that
        /// authority.
        /// </summary>
        public override ILegacyMapItem GetMapByMapId(UserId[] userIds, Guid serverId, Guid mapId)
        {
            var configHost = _serverConfigManager.GetConfigHost(serverId);
            if (configHost != null)
            {
                var defaultAuthority = configHost.URIs.Default.Authority;
                if (configHost.GuidHost == _serverConfigManager.DefaultHostGuid)
                {
                    try
                    {
                        return new GisMapLegacyMapItem(_visualElementManager.GetElement(GisMapUserIdConverter.ConvertUserId(userIds), mapId.ToString(), null), defaultAuthority);
                    }
                    catch (MapServiceFaultException)
                    {
                        return null;
                    }
                }
                else
                {
                    return new GisMapLegacyMapItem(mapId, defaultAuthority);                
                }
            }

            return null;
        }
    }
}
