/*
 * Sets up the GIS map service environment. The base Main receives the communication log, item
 * repository, request counter and audit logger. The constructor then installs the shared static
 * services the GIS map code reads. Logging is initialized first, followed by user validation,
 * permissions, legacy maps and plugin access; the last two keep any instance already installed, so
 * only the first environment's managers take effect.
 */
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.GisMap.Interface;
using VideoOS.EventServer.GisMap.Services.Logger;
using VideoOS.EventServer.Maps.Domain.Repository;
using VideoOS.ServiceHost.Common;

namespace VideoOS.EventServer.GisMap.Environment
{
    using VideoOS.Event.Server.DRARIVEL.PlugIn;

    internal class GisMapEnvironment : Main
    {
        public GisMapEnvironment(CredentialValidation credentialValidation, VmoTokenValidation tokenValidation, GisMapAuditLogger auditLogger, IPermissionManager permissionManager, IItemRepository itemStatus, IVisualElementManager visualElementManager, IServerConfigManager serverConfigManager, IMapPlugInManager mapPluginManager, IPerformanceCounter mapRequestsPerSec, ICommunicationServiceHostLog eventServerCommunicationServiceHostLog, ILogger logger) : base(eventServerCommunicationServiceHostLog, itemStatus, mapRequestsPerSec, auditLogger)
        {
            GisMapFileLogger.Initialize(logger);
            GisMapUserValidation.Initialize(credentialValidation, tokenValidation);
            GisMapPermissionManager.Initialize(permissionManager);
            GisMapLegacyMapManager.Initialize(visualElementManager, serverConfigManager);
            GisMapDrarivelAccess.Initialize(mapPluginManager);
        }
    }
}
