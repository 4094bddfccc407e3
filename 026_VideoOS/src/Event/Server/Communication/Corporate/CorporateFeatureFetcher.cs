/*
 * Finds a corporate management server in the background and announces the features it supports.
 * Start launches a thread that opens a VMO connection to the address and port in Parameters. On
 * success the thread registers this server as a ConfigHost, starts the master key fetcher, raises
 * FeatureReceived through the FeatureManager and then ends. Failed attempts are retried every
 * second until the base class stop flag is set. Close shuts down the master key fetcher and the
 * server registration before the base class sets the flag and optionally joins the thread.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Net;
using System.Threading;
using VideoOS.Central.Util;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.Security.MasterKey;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.Util.Resources;
using VideoOS.Management.VmoClient;
using VideoOS.Utilities.Validation;

namespace VideoOS.Event.Server.Communication.Corporate
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    public class CorporateFeatureFetcher : FeatureFetcher
    {
        /// <summary>
        /// Started only after a successful connection and registration, and closed by Close.
        /// </summary>
        [NotNull] private IMasterKeyFetcher MasterKeyFetcher { get; }

        private ServerRegistration _serverRegistration;

        public CorporateFeatureFetcher([NotNull] IMasterKeyFetcher masterKeyFetcher)
        {
            masterKeyFetcher.NullCheck(nameof(masterKeyFetcher));
            MasterKeyFetcher = masterKeyFetcher;
        }

        public override void Start(FeatureManager manager, FeatureManagerThreadParameters parameters)
        {
            base.Start(manager, parameters);
            // base.Start must run first so that _manager and Parameters are set before the thread
            // reads them.
            _featureReceiveThread = new Thread(FeatureReceiveThreadFunc, ThreadConstants.DefaultThreadStackSize);
            _featureReceiveThread.Name = "XPCO Feature receive thread";
            _featureReceiveThread.Start();
        }

        public override void Close(bool join)
        {
            MasterKeyFetcher.Close();
            _serverRegistration?.Close();
            base.Close(join);
        }

        private void FeatureReceiveThreadFunc()
        {
            bool firstError = true;
            // The delay between failed attempts stays at one second and does not grow.
            int reconnectSleep = 1 * 1000;
            while (!_shouldStop)
            {
                // Read again on each attempt, so every retry uses the parameters current at that
                // moment.
                FeatureManagerThreadParameters parameters = Parameters;
                try
                {
                    // Connect to VMO
                    ServerConnection connection = new ServerConnection(parameters.Address);
                    connection.ServerPort = parameters.Port;
                    VmoClient client = new VmoClient(connection);
                    client.ServerConnection.Connect();

                    ManagementServer managementServer = client.ManagementServer;
                    try
                    {
                        // Connect to a corporate server and start the features that are supported there.
                        ConfigHost host = new ConfigHost(managementServer.Id, new ConfigHostAddressCollection(new ConfigHostAddress(new Uri(string.Format(CultureInfo.InvariantCulture, "http://{0}:{1}/", parameters.Address, parameters.Port)))), CredentialCache.DefaultNetworkCredentials, managementServer.Name, ConfigHost.ServerType.Corporate);
                        Log.Info("FeatureManager", String.Format("{0} (or similar) detected, Alarm, Map and Access Control feature started",OemResources.ProductNameCorporate));
                        _serverRegistration = new ServerRegistration(host);
                        _serverRegistration.RegisterServer();

                        // A missing or unparsable XpcoRuleEngineSupport setting counts as true, so
                        // only an explicit "false" leaves XpcoRuleEngine out of the feature list.
                        var transactSupportEnabled = bool.TryParse(ConfigurationManager.AppSettings.Get("XpcoRuleEngineSupport"), out var support) ? support : true;
                        var features = transactSupportEnabled? new[] {Feature.AlarmSystem, Feature.AlarmPlugIn, Feature.Map,Feature.AccessControl, Feature.Transact, Feature.XpcoRuleEngine }: new[] {Feature.AlarmSystem, Feature.AlarmPlugIn, Feature.Map,Feature.AccessControl, Feature.Transact,};
                        Log.Info("FeatureManager", "Checking if the system configuration password is up to date...");
                        MasterKeyFetcher.Start();
                        // FeatureManager stops this fetcher without joining it before calling the
                        // handler, because this call runs on the fetcher's own thread.
                        _manager.FireFeatureReceived(new FeatureEventArgs(features, host));
                    }
                    finally
                    {
                        client.ServerConnection.Disconnect();
                    }
                    // Ends the loop after one successful pass, once the disconnect in finally has
                    // run.
                    break;
                }
                catch (Exception e)
                {
                    string text = e.Message;
                    // When an inner exception exists, its message is logged instead of the outer
                    // one.
                    if (e.InnerException != null)
                    {
                        text = e.InnerException.Message;
                    }
                    // Only the first failure is logged, so a server that stays unreachable does
                    // not add a line every second.
                    if (firstError)
                    {
                        Log.Info("FeatureManager", string.Format(CultureInfo.InvariantCulture, "Error opening VMO connection to: {0}:{1} with message: {2}", parameters.Address, parameters.Port, text));
                    }
                    firstError = false;
                }
                Thread.Sleep(reconnectSleep);
            }
        }
    }
}
