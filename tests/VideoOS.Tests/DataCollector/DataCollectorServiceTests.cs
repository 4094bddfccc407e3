/*
 * Runs DataCollectorEngine in a separate AppDomain whose configuration file is a copy of the
 * service's own. In that copy, ManagementServerAddress points at a free loopback port. Inside the
 * domain, RunEngineUntilAStateIsSent hosts a WCF stub of IDataCollection at that address and
 * injects a client through reflection. It then triggers the engine's configuration refresh and
 * waits for the stub to receive a state change. Values cross domains only through SetData and
 * GetData: the address goes in, and the sent lines and trigger value come out. Those are strings
 * and a double, which marshal by value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using VideoOS.DataCollector.Service;
using VideoOS.Management.Common;
using Xunit;

namespace VideoOS.Tests.DataCollector
{
    /// <summary>
    /// The data collector service's engine, just after its start's OEM branding check (the signed
    /// resources.xml, which is not here), run with the service's own configuration file pointed at
    /// a management server that the test hosts: the server configures a counter and a rule, and
    /// records the state changes that it is sent.
    /// </summary>
    public class DataCollectorServiceTests
    {
        private const string CounterPath = @"\Mono Memory(_Total)\Total Physical Memory";

        [Fact]
        public void EngineSamplesTheConfiguredCounterAndSendsTheStateThatTheServersRuleGives()
        {
            // A GUID-based name keeps parallel runs from sharing a file; the file is deleted in
            // finally.
            string configPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
            // The service's config sits next to its assembly with ".config" appended. Single
            // throws if the ManagementServerAddress key is missing or repeated.
            var serviceConfig = XDocument.Load(typeof(DataCollectorService).Assembly.Location + ".config");
            // Binding to port 0 lets the OS choose a free port. The listener is stopped right
            // after reading it, so the ServiceHost can bind that port later.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string address = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/DataCollection";
            listener.Stop();
            serviceConfig.Descendants("add").Single(a => (string)a.Attribute("key") == "ManagementServerAddress").SetAttributeValue("value", address);
            serviceConfig.Save(configPath);
            // ConfigurationFile makes the new domain's configuration system read the edited copy.
            // The shared ApplicationBase lets it load the same assemblies.
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configPath };
            AppDomain domain = AppDomain.CreateDomain("DataCollectorServiceTests", null, setup);
            try
            {
                domain.SetData("address", address);
                // DoCallBack runs the static method inside the other domain and blocks until it
                // returns.
                domain.DoCallBack(RunEngineUntilAStateIsSent);

                // The array was built by the Select in RunEngineUntilAStateIsSent, so each entry
                // reads id, rule id, counter path and the state as an int.
                var sent = (string[])domain.GetData("sent");
                // The rule's critical threshold is 0 on a counter where higher is worse, so the
                // machine's memory (a counter whose value Mono gives steadily) is critical.
                Assert.Equal(new[] { "0 rule-1 " + CounterPath + " " + (int)CounterState.Critical }, sent);
                // TriggerValue is the sampled memory value, so it must be positive for a machine
                // that has memory.
                Assert.True((double)domain.GetData("trigger") > 0);
            }
            finally
            {
                // The domain stays loaded: under Mono, AppDomain.Unload can leave the runtime in a state
                // that crashes the test host in a later test.
                File.Delete(configPath);
            }
        }

        private static void RunEngineUntilAStateIsSent()
        {
            // With InstanceContextMode.Single, ServiceHost takes this instance, so the test reads
            // the same States list the service writes to.
            var server = new ManagementServer();
            using (var host = new System.ServiceModel.ServiceHost(server, new Uri((string)AppDomain.CurrentDomain.GetData("address"))))
            {
                // The empty relative address puts the endpoint at the base address itself, which
                // is the address written into the config.
                host.AddServiceEndpoint(typeof(IDataCollection), new BasicHttpBinding(), "");
                host.Open();
                var engine = new DataCollectorEngine();
                try
                {
                    // What the engine's start makes after the check: the client of the management
                    // server (the authorization server is not here, so the client sends no token).
                    typeof(DataCollectorEngine).GetProperty("Client", BindingFlags.NonPublic | BindingFlags.Instance)
                        .SetValue(engine, new ManagementServerWebServiceClient((string)AppDomain.CurrentDomain.GetData("address"), new NoToken()));
                    // The configuration refresh, which the engine's timer runs.
                    typeof(DataCollectorEngine).GetMethod("OnRefreshConfiguration", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(engine, new object[] { null });

                    // Set only after a state has been added to States, so when this succeeds
                    // States[0] exists.
                    Assert.True(server.StateSent.Wait(TimeSpan.FromSeconds(30)));
                }
                finally
                {
                    // Disposed in finally so the engine is released even if the wait fails, while
                    // the host is still open.
                    engine.Dispose();
                }
                // Locked because ConcurrencyMode.Multiple lets service calls run on other threads
                // while the results are copied out.
                lock (server.States)
                {
                    AppDomain.CurrentDomain.SetData("sent", server.States.Select(s => s.DataCollectorId + " " + s.CounterRuleId + " " + s.CounterPath + " " + s.State).ToArray());
                    AppDomain.CurrentDomain.SetData("trigger", server.States[0].TriggerValue);
                }
            }
        }

        private class NoToken : IBearerTokenEndpointBehaviorProvider
        {
            public void AddBearerTokenBehavior(ServiceEndpoint endpoint)
            {
            }
        }

        /// <summary>
        /// The management server's data collection service: one counter, one rule on it.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private class ManagementServer : IDataCollection
        {
            /// <summary>
            /// Written under lock by RegisterStateChangeData and read under the same lock by the
            /// callback.
            /// </summary>
            internal readonly List<CounterStateChangeData> States = new List<CounterStateChangeData>();
            internal readonly ManualResetEventSlim StateSent = new ManualResetEventSlim();

            public DataCollectorConfiguration GetDataCollectorConfiguration(int dataCollectorId)
            {
                return new DataCollectorConfiguration
                {
                    ConfiguredCounters = new[]
                    {
                        new PerformanceCounterConfiguration
                        {
                            // CounterDirection = true is the flag the test's own comment reads as
                            // "higher is worse" for this counter.
                            SampleFrequency = 1,
                            CounterInstance = new PerformanceCounterInstance { CategoryName = "Mono Memory", CounterName = "Total Physical Memory", InstanceName = "_Total", CounterDirection = true }
                        }
                    }
                };
            }

            public CounterStateRulesConfiguration GetCounterStateRulesConfiguration(int dataCollectorId)
            {
                return new CounterStateRulesConfiguration
                {
                    CounterStateRules = new[]
                    {
                        new CounterStateRuleConfiguration
                        {
                            // WarningThreshold -1 and CriticalThreshold 0 are both below any
                            // positive memory value, so the test expects Critical rather than
                            // Warning.
                            CounterRuleId = "rule-1", Name = "Physical memory", CategoryName = "Mono Memory", CounterName = "Total Physical Memory",
                            CounterPath = CounterPath, WarningThreshold = -1, CriticalThreshold = 0, TimeWindow = 2
                        }
                    }
                };
            }

            public void RegisterStateChangeData(CounterStateChangeData data)
            {
                // The lock is shared with the reader. Set is called after the add, so a woken
                // waiter always finds the new entry.
                lock (States)
                {
                    States.Add(data);
                }
                StateSent.Set();
            }

            /// <summary>
            /// Operations the test does not expect throw, so an unexpected call shows up as a
            /// service fault instead of silently succeeding.
            /// </summary>
            public int RegisterDataCollector(string applicationId, string hostName) => throw new NotSupportedException();
            public int RegisterDataCollectorWithVersion(string applicationId, string hostName, int version) => throw new NotSupportedException();
            public int RegisterDataCollectorNewApplicationId(string applicationId, string oldApplicationId, string hostName, int version) => throw new NotSupportedException();
            public void AddPerformanceCounterData(PerformanceCounterData counterData) => throw new NotSupportedException();
            public void AddPerformanceCounterDataWithConfigRefresh(PerformanceCounterData counterData) => throw new NotSupportedException();
            public void MarkPerformanceCounterDataAsObsolete(string[] instances) => throw new NotSupportedException();
            public ServiceApplication[] GetServiceApplicationList(int dataCollectorId) => throw new NotSupportedException();
            public void RegisterServiceApplication(int dataCollectorId, ServiceApplication[] serviceApplications) => throw new NotSupportedException();
            public void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties) => throw new NotSupportedException();
            public void DeleteStateData(CounterStateChangeData data) => throw new NotSupportedException();
            public void DeleteStateDataFromDataCollector(int dataCollectorId, string[] activePaths) => throw new NotSupportedException();
            public HistoricSample[] GetHistoricSamples(HistoricSampleRequestData data) => throw new NotSupportedException();
            public string[] GetPerformanceCategories() => throw new NotSupportedException();
            public PerformanceCounterInstance[] GetPerformanceCounterInstances(string categoryName) => throw new NotSupportedException();
            public PerformanceCounterValue[] GetPerformanceCounterValues(string categoryName, string counterName, string instanceName, int sampleFrequency) => throw new NotSupportedException();
            public void PostUpdatedCounterStateRuleConfigurations(CounterStateRulesConfigurationUpdate[] ruleConfigUpdates) => throw new NotSupportedException();
            public Task<int> GetDataCollectorId() => throw new NotSupportedException();
            public Task<bool> IsAlive() => throw new NotSupportedException();
        }
    }
}
