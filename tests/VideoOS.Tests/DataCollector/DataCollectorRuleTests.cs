using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using VideoOS.DataCollector.Service;
using VideoOS.Management.Common;
using Xunit;

namespace VideoOS.Tests.DataCollector
{
    /// <summary>
    /// The data collector's state rules, state handler, multi-counter rules and state sender. The
    /// rules read the service's settings, so they run with its own settings file (the state change
    /// latency 4, ten samples a time window), the sender's retry time shortened.
    /// </summary>
    public class DataCollectorRuleTests
    {
        private static void WithServiceSettings(CrossAppDomainDelegate test)
        {
            string configPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".config");
            var serviceConfig = XDocument.Load(typeof(DataCollectorService).Assembly.Location + ".config");
            serviceConfig.Descendants("add").Single(a => (string)a.Attribute("key") == "BatchSenderRetryTimeInMilliseconds").SetAttributeValue("value", "100");
            serviceConfig.Save(configPath);
            AppDomain domain = AppDomain.CreateDomain("DataCollectorRuleTests", null,
                new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = configPath });
            try
            {
                domain.DoCallBack(test);
            }
            finally
            {
                // The domain stays loaded: under Mono, AppDomain.Unload can leave the runtime in a state
                // that crashes the test host in a later test.
                File.Delete(configPath);
            }
        }

        private class Sampler : ICounterSampler
        {
            internal float Value;

            public PerformanceCounterValue GetCounterSample(string counterPath) => new PerformanceCounterValue { CalculatedValue = Value };
        }

        private class Sender : IStateChangeSender
        {
            internal readonly List<string> Changes = new List<string>();
            internal readonly List<string> Sent = new List<string>();
            internal int FailuresLeft;

            public void AddStateChanged(IRuleBase rule, StateChange state) => Changes.Add(rule.CounterPath + " " + state.CounterState + " " + state.TriggerValue);

            public bool SendStateChanged(CounterStateChangeData data) => Send("state " + data.CounterPath + " " + data.State);

            public bool SendDeleteState(CounterStateChangeData data) => Send("delete " + data.CounterPath + " " + data.State);

            private bool Send(string change)
            {
                lock (Sent)
                {
                    Sent.Add(change);
                    return FailuresLeft-- <= 0;
                }
            }
        }

        private static CounterStateRuleConfiguration Rule(float warning, float critical) =>
            new CounterStateRuleConfiguration { CounterRuleId = "rule", CounterPath = "path", WarningThreshold = warning, CriticalThreshold = critical, TimeWindow = 1 };

        /// <summary>
        /// Samples when due: a time window of 1 s over ten samples is due each 100 ms.
        /// </summary>
        private static void Sample(CounterRule rule, Sampler sampler, float value)
        {
            Thread.Sleep(150);
            sampler.Value = value;
            rule.SampleIfDue();
        }

        [Fact]
        public void StateIsHeldUntilTheValueFallsPastTheThresholdByItsBufferAndNewThresholdsReportItAgain()
        {
            WithServiceSettings(() =>
            {
                var sampler = new Sampler();
                var sender = new Sender();
                // Each value alone gives the state; higher is worse; buffers min(20, 70 or 90) / 4 = 5.
                var rule = CounterRuleFactory.CreateCounterRule(sampler, sender, Rule(70, 90), false, true, true, new StateHandlerFactory());

                foreach (var value in new float[] { 95, 87, 85, 66, 65, 65 })
                {
                    Sample(rule, sampler, value);
                }
                Assert.Equal(new[] { "path Critical 95", "path Warning 85", "path Normal 65" }, sender.Changes);

                // The same thresholds change nothing; new ones report the state again even where
                // it is the old one.
                Assert.False(rule.Refresh(Rule(70, 90)));
                Assert.True(rule.Refresh(Rule(60, 90)));
                Sample(rule, sampler, 65);
                Assert.Equal("path Warning 65", sender.Changes.Last());
                Assert.True(rule.Refresh(Rule(80, 90)));
                Sample(rule, sampler, 65);
                Assert.Equal("path Normal 65", sender.Changes.Last());
            });
        }

        [Fact]
        public void ValuesWithinTheTimeWindowAreAveragedWhereLowIsWorseAndAThresholdOfMinusOneIsOff()
        {
            WithServiceSettings(() =>
            {
                var sampler = new Sampler();
                var sender = new Sender();
                // Lower is worse, no warning level: critical at 10 or below, held below 12.5.
                var rule = CounterRuleFactory.CreateCounterRule(sampler, sender, Rule(-1, 10), false, false, false, new StateHandlerFactory());

                Sample(rule, sampler, 5);
                Sample(rule, sampler, 19);
                Sample(rule, sampler, 30);
                // Only the last second counts: the average of 5, 19 and 30 leaves critical.
                Thread.Sleep(1100);
                Sample(rule, sampler, 0);

                Assert.Equal(new[] { "path Critical 5", "path Normal 30", "path Critical 0" }, sender.Changes);
            });
        }

        [Fact]
        public void MultiCounterRuleReportsTheWorstStateOnceEveryInstanceHasReported()
        {
            var sender = new Sender();
            var multiRule = MultiRuleFactory.CreateMultiRules(sender)[MultiRuleFactory.DiskFreeSpace];
            multiRule.RegisterPerformanceCounterInstance("C:");
            multiRule.RegisterPerformanceCounterInstance("D:");
            var c = new CounterRuleStub { CounterPath = "C:" };
            var d = new CounterRuleStub { CounterPath = "D:" };

            multiRule.AddStateChanged(c, new StateChange(CounterState.Warning, 1));
            Assert.Empty(sender.Changes);
            multiRule.AddStateChanged(d, new StateChange(CounterState.Critical, 2));
            multiRule.AddStateChanged(c, new StateChange(CounterState.Normal, 3));
            // The worst instance is removed: the state is computed from the one left.
            multiRule.UnRegisterPerformanceCounterInstance("D:");

            Assert.Equal(new[] { @"\VideoOS Recording Server Database Disk Critical 2", @"\VideoOS Recording Server Database Disk Normal 3" }, sender.Changes);
        }

        private class CounterRuleStub : IRuleBase
        {
            public string RuleId { get; set; }

            public string CounterPath { get; set; }
        }

        [Fact]
        public void StateChangesAreSentInOrderAndOneThatFailsIsTriedAgainFirst()
        {
            WithServiceSettings(() =>
            {
                var sender = new Sender { FailuresLeft = 1 };
                using (var queue = new StateChangeQueue(sender))
                {
                    queue.AddChange(new CounterStateChangeData { CounterPath = "a", State = 3 });
                    queue.AddChange(new DeletedCounterStateData { CounterPath = "b", State = 0 });
                    for (int i = 0; i < 50 && queue.Count > 0; i++)
                    {
                        Thread.Sleep(100);
                    }
                }

                Assert.Equal(new[] { "state a 3", "state a 3", "delete b 0" }, sender.Sent);
            });
        }
    }
}
