namespace VideoOS.EventServer.Common.Infrastructure.Communication
{
    using System;
    using System.Linq;
    using Microsoft.Extensions.Logging;
    using VideoOS.EventServer.Common.ConfigRestApi.Client;

    /// <summary>
    /// The disabled hardware of the management server, read through its configuration REST API at
    /// each Update; the management server's status session lists it as disabled items.
    /// </summary>
    public class DisabledHardwareProvider : IDisabledHardwareProvider
    {
        private readonly IConfigRestApiClient _configRestApi;
        private readonly ILogger _logger;
        private Hardware[] _hardware = new Hardware[0];

        public DisabledHardwareProvider(IConfigRestApiClient configRestApi, ILogger logger)
        {
            _configRestApi = configRestApi ?? throw new ArgumentNullException(nameof(configRestApi));
            _logger = logger;
        }

        public Hardware[] AllHardware => _hardware;

        /// <summary>
        /// Reads the disabled hardware again; a failing read throws and keeps the last list.
        /// </summary>
        public void Update()
        {
            _hardware = _configRestApi.GetDisabledhardwareAsync().ConfigureAwait(false).GetAwaiter().GetResult().Array;
            _logger.LogDebug($"Disabled hardware read: {_hardware.Length}");
        }

        public Hardware[] GetHardwareByRs(Guid rsId)
        {
            return _hardware.Where(h => h.Relations.Parent.Id == rsId).ToArray();
        }
    }
}
