/*
 * Picks the VMO or the API gateway command service for a call, given the server version and the
 * service name. A static table keyed by server version holds one mapping per release.
 * GetCommandService first checks the experimental mapping, then the gateway's base URL, then
 * resolves the version to a mapping and asks that mapping for the service type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Utilities.Validation;

namespace VideoOS.Shared.ServerAPI.CommandService.Selector
{
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    internal class CommandServiceSelector
    {
        /// <summary>
        /// Lowest key in Mappings and always present, so versions below it also end up with
        /// VMO-only routing.
        /// </summary>
        internal static readonly Version VmoOnlyServerVersion = new Version(24,2);

        private readonly ICommandService _vmoCommandService;
        private readonly ICommandService _apiGatewayCommandService;

        /// <summary>
        /// Filled once by the static constructor and only read afterwards. With gateway
        /// communication disabled it holds just the 24.2 entry, so every version resolves to VMO.
        /// </summary>
        private static readonly Dictionary<Version, ICommandServiceMapping> Mappings = new Dictionary<Version, ICommandServiceMapping>();
        private static CommandServiceMappingExperimental _experimentalCommandServiceMapping = null;

        static CommandServiceSelector()
        {
            Mappings.Add(VmoOnlyServerVersion, new VmoOnlyCommandServiceMapping());
            
            if (!ClientApplicationConfiguration.DisableAPIGatewayCommunication)
            {
                Mappings.Add(new Version(25, 1), new CommandServiceMapping2025R1());
                Mappings.Add(new Version(25, 2), new CommandServiceMapping2025R2());
                Mappings.Add(new Version(26, 1), new CommandServiceMapping2026R1());
            }
        }

        public CommandServiceSelector([NotNull] ICommandService vmoCommandService, [NotNull] ICommandService apiGatewayCommandService)
        {
            vmoCommandService.NullCheck();
            apiGatewayCommandService.NullCheck();

            _vmoCommandService = vmoCommandService;
            _apiGatewayCommandService = apiGatewayCommandService;
        }

        public ICommandService GetCommandService([CanBeNull] Version serverVersion, string serviceName)
        {
            // An experimental match wins before the URL and version checks, sending the call to
            // the gateway.
            if (_experimentalCommandServiceMapping != null &&
                _experimentalCommandServiceMapping.GetCommandServiceType(serviceName) == CommandServiceType.Experimental)
            {
                return _apiGatewayCommandService;
            }

            if (_apiGatewayCommandService.ApiGatewayServiceBaseUrl == null)
            {
                // If the private API is not enabled or available - use regular Smart client VMO Command service
                return _vmoCommandService;
            }

            // An unknown (null) serverVersion gets VMO-only routing.
            if (serverVersion == null)
            {
                return _vmoCommandService;
            }

            // A version that is not in the table uses the nearest lower key. With keys 24.2, 25.1,
            // 25.2 and 26.1, version 25.3 picks 25.2, version 24.0 gets VMO-only and version 27.0
            // uses 26.1. Version also compares the build number, so 25.2.0 misses the 25.2 key and
            // resolves to it here.
            if (!Mappings.TryGetValue(serverVersion, out var mapping))
            {
                if (serverVersion < Mappings.Keys.Min())
                {
                    mapping = new VmoOnlyCommandServiceMapping();
                }
                else if (serverVersion < Mappings.Keys.Max())
                {
                    mapping = Mappings
                        .OrderBy(x => x.Key)
                        .Last(x => x.Key < serverVersion)
                        .Value;
                }
                else if (serverVersion > Mappings.Keys.Max())
                {
                    // Overestimate or start client-server difference
                    mapping = Mappings[Mappings.Keys.Max()];
                }
            }

            if (mapping == null)
            {
                return _vmoCommandService;
            }

            // None throws rather than guessing a service. Experimental and
            // ApiGatewayCommandService both go to the gateway, and any other value falls through
            // to VMO below.
            switch (mapping.GetCommandServiceType(serviceName))
            {
                case CommandServiceType.None:
                    throw new InvalidOperationException($"Unable to return any CommandService for serverVersion: \"{serverVersion}\" serviceName: \"{serviceName}\"");
                case CommandServiceType.VmoCommandService:
                    return _vmoCommandService;
                case CommandServiceType.Experimental:
                case CommandServiceType.ApiGatewayCommandService:
                    return _apiGatewayCommandService;
            }

            return _vmoCommandService;
        }
    }
}
