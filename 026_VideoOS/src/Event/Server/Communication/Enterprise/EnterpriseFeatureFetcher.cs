/*
 * Finds out which features the connected recording server supports and reports them to the
 * FeatureManager, registering this server with it when features are enabled. Start launches a
 * background thread. That thread polls engineinfo.xml at the address and port in Parameters,
 * retrying every second until a fetch succeeds or _shouldStop is set. From the reply it builds a
 * ConfigHost and chooses a feature set by ServerType range. A host name change builds new
 * Parameters, so later retries go to the new address.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Net;
using System.Threading;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.Resources;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Communication.Enterprise
{
    public class EnterpriseFeatureFetcher : FeatureFetcher
    {
        /// <summary>
        /// Only set when a ServerType branch calls StartServerRegistration; otherwise it stays
        /// null, which Close checks for.
        /// </summary>
        private ServerRegistration _serverRegistration = null;

        public EnterpriseFeatureFetcher(DynamicConfig dynamicConfig)
            : base(dynamicConfig)
        { }

        public override void Start(FeatureManager manager, FeatureManagerThreadParameters parameters)
        {
            base.Start(manager, parameters);
            // The fetch runs on its own thread, so Start returns at once even though GetEngineInfo
            // may retry for a long time.
            _featureReceiveThread = new Thread(FeatureReceiveThreadFunc) { Name = "XPE Feature receive thread" };
            _featureReceiveThread.Start();
        }

        public override void Close(bool join)
        {
            // Null when the fetch never finished, failed, or matched a branch that does not
            // register.
            if (_serverRegistration != null)
            {
                _serverRegistration.Close();
            }

            base.Close(join);
        }

        /// <summary>
        /// Feature receive thread function.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void FeatureReceiveThreadFunc()
        {
            try
            {
                Tuple<EngineInfo, FeatureManagerThreadParameters> engineInfoTuple = GetEngineInfo();
                // GetEngineInfo returns null only when _shouldStop ended its retry loop.
                if (engineInfoTuple == null)
                {
                    // Termination requested while getting engine info
                    return;
                }

                EngineInfo engineInfo = engineInfoTuple.Item1;
                FeatureManagerThreadParameters parameters = engineInfoTuple.Item2;
                ConfigHost configHost = new ConfigHost(
                    engineInfo.ID,
                    new ConfigHostAddressCollection(
                        new ConfigHostAddress(
                            new Uri(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    "http://{0}:{1}/",
                                    parameters.Address,
                                    parameters.Port)))),
                    CredentialCache.DefaultNetworkCredentials,
                    engineInfo.Name,
                    VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPE);

                // Ranges are checked in ascending order, so a ServerType of 260 fails the first
                // two tests and lands in the third branch. Values of 1000 or more match no branch,
                // so no event is fired and nothing is registered.
                if (engineInfo.ServerType < 190)
                {
                    Log.Info("FeatureManager", OemResources.ProductNameGO + " detected, no features started");
                    // An empty feature array is still fired, so the manager receives the
                    // ConfigHost even with no features.
                    _manager.FireFeatureReceived(new FeatureEventArgs(new Feature[] { }, configHost));
                }
                else if (engineInfo.ServerType < 250)
                {
                    Log.Info("FeatureManager", OemResources.ProductNameEssential + " detected, Alarm and Map feature started");
                    // Registration happens before the event fires, so by the time listeners see
                    // the features the registration has already been attempted.
                    StartServerRegistration(configHost);
                    _manager.FireFeatureReceived(new FeatureEventArgs(new Feature[] { Feature.AlarmSystem, Feature.AlarmPlugIn, Feature.Map }, configHost));
                }
                else if (engineInfo.ServerType < 300)
                {
                    Log.Info("FeatureManager", OemResources.ProductNameExpress + " detected, Alarm, Map, Access Control, and Transact feature started");
                    StartServerRegistration(configHost);
                    _manager.FireFeatureReceived(new FeatureEventArgs(new Feature[]                    
                    { 
                        Feature.AlarmSystem, 
                        Feature.AlarmPlugIn, 
                        Feature.Map, 
                        Feature.AccessControl, 
                        Feature.Transact
                    }, configHost));
                }
                else if (engineInfo.ServerType < 400)
                {
                    Log.Info("FeatureManager", OemResources.ProductNameProfessional + " detected, Alarm, Map, Access Control, and Transact feature started");
                    StartServerRegistration(configHost);
                    _manager.FireFeatureReceived(new FeatureEventArgs(new Feature[]                    
                    { 
                        Feature.AlarmSystem, 
                        Feature.AlarmPlugIn, 
                        Feature.Map, 
                        Feature.AccessControl, 
                        Feature.Transact
                    }, configHost));
                }
                else if (engineInfo.ServerType < 1000)
                {
                    Log.Info("FeatureManager", OemResources.ProductNameEnterprise + " detected, Alarm, Map, Access Control, and Transact feature started");
                    StartServerRegistration(configHost);
                    _manager.FireFeatureReceived(new FeatureEventArgs(new Feature[]                    
                    { 
                        Feature.AlarmSystem, 
                        Feature.AlarmPlugIn, 
                        Feature.Map, 
                        Feature.AccessControl, 
                        Feature.Transact
                    }, configHost));
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                // After a failure the thread simply ends; nothing here restarts the fetch.
                Log.Info("FeatureManager", "Failed to receive features : " + ex.Message);
            }
        }

        private void StartServerRegistration(ConfigHost configHost)
        {
            _serverRegistration = new ServerRegistration(configHost);
            _serverRegistration.RegisterServer();
        }

        private Tuple<EngineInfo, FeatureManagerThreadParameters> GetEngineInfo()
        {
            bool first = true;
            const int RetryInterval = 1000;
            EnterpriseUtils util = new EnterpriseUtils();
            // _shouldStop is checked once per attempt, so a stop request takes effect after the
            // current fetch and at most one 1000 ms sleep.
            while (!_shouldStop)
            {
                // Reading Parameters once keeps address and port from the same object, even if a
                // host name change replaces it during this attempt; the new value is used on the
                // next retry.
                FeatureManagerThreadParameters p = Parameters;
                UriBuilder uriBuilder = new UriBuilder("http", p.Address, p.Port, "engineinfo.xml");
                try
                {
                    EngineInfo engineInfo = util.GetEngineInfo(uriBuilder.Uri);
                    return new Tuple<EngineInfo, FeatureManagerThreadParameters>(engineInfo, p);
                }
                catch (Exception ex)
                {
                    // Only the first failure is logged, so an unreachable server does not add a
                    // log line every second.
                    if (first)
                    {
                        Log.Info(
                            "FeatureManager",
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Failed to get feature info from {0}. Will keep retrying until successful (without logging further attempts). Error message: {1}. ",
                                uriBuilder,
                                ex.Message));
                        first = false;
                    }
                }

                Thread.Sleep(RetryInterval);
            }

            return null;
        }

        protected override void DynamicConfig_HostNameChangedEvent(object sender, string hostName)
        {
            base.DynamicConfig_HostNameChangedEvent(sender, hostName);

            // A new parameters object replaces the old one instead of being changed in place, so a
            // snapshot held by the fetch thread keeps its values.
            var p = new FeatureManagerThreadParameters();
            if (!string.IsNullOrEmpty(hostName))
            {
                try
                {
                    var uri = new Uri(hostName);
                    if (uri.HostNameType == UriHostNameType.Dns && uri.Host == "localhost" ||
                        (uri.HostNameType == UriHostNameType.IPv4 && uri.Host == "127.0.0.1") ||
                        (uri.HostNameType == UriHostNameType.IPv6 && uri.Host == "[0000:0000:0000:0000:0000:0000:0000:0001]"))
                    {
                        p.Address = Dns.GetHostEntry(uri.Host).HostName;
                    }
                    else
                    {
                        p.Address = uri.Host;
                    }

                    p.Port = uri.Port;
                    Parameters = p;
                }
                catch (ArgumentNullException) { }
                catch (UriFormatException) { }
            }
        }
    }
}
