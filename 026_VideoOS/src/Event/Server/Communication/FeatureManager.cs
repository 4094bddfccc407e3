/*
 * Starts feature discovery when the registry marks this installation as a corporate base system.
 * Start reads the status server address and port, replaces a loopback address with the machine's
 * host name, and creates a CorporateFeatureFetcher with a master key fetcher. The fetcher reports
 * back through FireFeatureReceived, which raises FeatureReceived. Close stops the fetcher and
 * waits for its thread.
 */
using System;
using System.Globalization;
using System.Net;
using VideoOS.Event.Server.Communication.Corporate;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.Security.MasterKey;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Shared;
using VideoOS.EventServer.Utils;
using VideoOS.EventServer.Util.Resources;

using VideoOS.Utilities.Database;
using VideoOS.Utilities.Database.KeyManagement;

namespace VideoOS.Event.Server.Communication
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class FeatureManager
    {
        public delegate void FeatureReceivedHandler(FeatureEventArgs args);

        public event FeatureReceivedHandler FeatureReceived;
        private CorporateFeatureFetcher _fetcher;
        private readonly ISqlConnectionManager _sqlConnectionManager;

        public FeatureManager(ISqlConnectionManager sqlConnectionManager)
        {
            _sqlConnectionManager = sqlConnectionManager ?? throw new ArgumentNullException(nameof(sqlConnectionManager));
        }

        public void Start()
        {
            RegistryTools tools = new RegistryTools();
            string baseSystem = tools.ReadRegistryValue("BaseSystem", "");
            // Any other value, or none, logs an error and starts nothing, so FeatureReceived is
            // never raised.
            if (baseSystem != ProductConstants.BaseSystemCorporate)
            {
                Log.Error(this, "Failed to read base system from registry. No features started");
                return;
            }
            FeatureManagerThreadParameters parameters = new FeatureManagerThreadParameters();
            parameters.Address = tools.ReadRegistryValue("StatusServerAddress", "");
            // Defaults to 80 when the value is absent; a non-numeric value makes Convert.ToInt32
            // throw a FormatException out of Start.
            parameters.Port = Convert.ToInt32(tools.ReadRegistryValue("StatusServerPort", "80"), CultureInfo.InvariantCulture);
            if (String.IsNullOrEmpty(parameters.Address))
            {
                // This is only logged; the fetcher is still started with the address as read.
                Log.Error(this, "Missing event server address or port");
            }
            ReplaceAddressIfLocal(parameters);
            MasterKeyFetcher masterKeyFetcher = new MasterKeyFetcher(KeyManagerFactory.GetEncryptionKeyReader(OemResources.CompanyNameShort, _sqlConnectionManager, new LogWrapper("FeatureManager")));
            _fetcher = new CorporateFeatureFetcher(masterKeyFetcher);
            _fetcher.Start(this, parameters);
        }

        public void Close()
        {
            _fetcher?.Close(true);
        }

        private void ReplaceAddressIfLocal(FeatureManagerThreadParameters parameters)
        {
            try
            {
                Uri uri;
                if (parameters.Address.Contains("://"))
                    uri = new Uri(parameters.Address);
                else
                    uri = new UriBuilder("http", parameters.Address).Uri;

                if ((uri.HostNameType == UriHostNameType.Dns && uri.Host == "localhost") ||
                    (uri.HostNameType == UriHostNameType.IPv4 && uri.Host == "127.0.0.1") ||
                    (uri.HostNameType == UriHostNameType.IPv6 && uri.Host == "[0000:0000:0000:0000:0000:0000:0000:0001]"))
                {
                    parameters.Address = Dns.GetHostEntry(uri.DnsSafeHost).HostName;
                }
            }
            catch (Exception ex)
            {
                Log.Error(this, "Error getting local host entry : " + ex.Message, ex);
            }
        }

        internal void FireFeatureReceived(FeatureEventArgs args)
        {
            FeatureReceivedHandler handler = FeatureReceived;
            if (handler != null)
            {
                // Stops the fetcher without joining, because this runs on the fetcher's own thread
                // and joining it would block forever. When nobody has subscribed, the fetcher is
                // not closed here.
                _fetcher?.Close(false);
                handler(args);
            }
        }
    }
}
