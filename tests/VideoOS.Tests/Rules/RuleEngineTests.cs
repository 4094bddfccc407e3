/*
 * Runs the rule engine end to end with one motion event type and one rule whose Record action
 * targets two cameras. StartEngine builds the configuration data set, registers a RecordFactory
 * and starts the engine's event queue and then the engine. Each executed RecordAction appends to
 * the factory's shared Executed list under a lock on that list and pulses it. WaitForActions waits
 * on the same monitor until enough entries arrive or its deadline passes. The tests add trigger
 * events, assert on the recorded trigger, rule ID and devices, and stop every started engine in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Rules;
using VideoOS.Rules.Adapters;
using VideoOS.Rules.Interfaces;
using Xunit;

namespace VideoOS.Tests.Rules
{
    /// <summary>
    /// The servers' rule engine (VideoOS.Rules): rules and event types loaded from the configuration
    /// data set, trigger events added, and the actions of the registered factories run for the
    /// rules that match.
    /// </summary>
    public class RuleEngineTests
    {
        /// <summary>
        /// The same ID is the event type row's key and the rule's EventType, so the rule binds to
        /// this event type only while the two match.
        /// </summary>
        private static readonly Guid MotionEventId = new Guid("6eb95dd6-7ccc-4bce-99f8-af0d0b582d77");
        private static readonly Guid CameraId = new Guid("0c0ffee0-0000-4000-8000-000000000001");
        private static readonly Guid OtherCameraId = new Guid("0c0ffee0-0000-4000-8000-000000000002");
        private static readonly Guid RuleId = new Guid("0c0ffee0-0000-4000-8000-0000000000aa");

        /// <summary>
        /// "Record" must equal the name attribute of the Action element in RuleXml. The tests
        /// expect the action's targets to come from the "DeviceIds" parameter named here.
        /// AFactoryNameIsRegisteredOnce shows that a second factory carrying the same attribute is
        /// refused.
        /// </summary>
        [RuleActionFactory("Record", "8a4d2c3e-52cf-4a7d-9d8c-2d2b4bb8f0a1", ActionTargetType.Device, "DeviceIds")]
        private sealed class RecordFactory : RuleActionFactoryBase
        {
            /// <summary>
            /// Engine threads write this list and the test thread reads it, so every access locks
            /// the list itself. It is also the monitor that WaitForActions waits on.
            /// </summary>
            public readonly List<(TriggerEvent TriggerEvent, List<Guid> Devices, Guid RuleId)> Executed = new List<(TriggerEvent, List<Guid>, Guid)>();

            public RecordFactory(IRuleActionDataProvider ruleActionDataProvider) : base(ruleActionDataProvider)
            {
            }

            /// <summary>
            /// Each action keeps the ID of the sub-rule's parent rule and the delay parsed from the
            /// action XML. The delay goes to RuleActionBase, and ADelayedActionRunsAfterItsDelay
            /// shows it holding execution back.
            /// </summary>
            public override IRuleAction CreateRuleAction(ISubRule subRule, XmlNode actionNode) =>
                new RecordAction(ruleActionDataProvider.RuleEngine, this, subRule.ParentRule.ID, ParseDelay(actionNode));

            private sealed class RecordAction : RuleActionBase
            {
                private readonly RecordFactory factory;
                private readonly Guid ruleId;

                public RecordAction(IRuleEngine ruleEngine, RecordFactory factory, Guid ruleId, TimeSpan delay) : base(ruleEngine, delay)
                {
                    this.factory = factory;
                    this.ruleId = ruleId;
                }

                /// <summary>
                /// Flattens the expanded targets' items in their order. For RuleXml that gives
                /// CameraId then OtherCameraId, unless a RuleActionProcessing handler has removed
                /// some of them first.
                /// </summary>
                public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
                {
                    var devices = new List<Guid>();
                    foreach (ActionTarget target in expandedActionTargets)
                        devices.AddRange(target.TargetItems);
                    lock (factory.Executed)
                    {
                        factory.Executed.Add((triggerEvent, devices, ruleId));
                        // Wakes any WaitForActions caller so it rechecks the count at once instead
                        // of at its next 200 ms timeout.
                        Monitor.PulseAll(factory.Executed);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one event rule on MotionEventId from CameraId alone. It has one Record action
        /// with a fresh instanceId, a DeviceIds parameter listing both cameras comma-separated, and
        /// the Delay parameter in seconds as given.
        /// </summary>
        private static string RuleXml(string delaySeconds) =>
            "<Rule><StartRule>" +
            "<RuleType type=\"Event\"><EventType>" + MotionEventId + "</EventType>" +
            "<Sources><SourceList><SourceId>" + CameraId + "</SourceId></SourceList></Sources></RuleType>" +
            "<Actions><Action name=\"Record\" instanceId=\"" + Guid.NewGuid() + "\">" +
            "<Parameter name=\"DeviceIds\">" + CameraId + "," + OtherCameraId + "</Parameter>" +
            "<Parameter name=\"Delay\">" + delaySeconds + "</Parameter></Action></Actions>" +
            "</StartRule></Rule>";

        /// <summary>
        /// The factory gets the engine as its IRuleActionDataProvider, so CreateRuleAction hands
        /// its actions that same engine through ruleActionDataProvider.RuleEngine.
        /// </summary>
        private static RuleEngine StartEngine(out RecordFactory factory, string delaySeconds = "0")
        {
            var dataSet = new ConfigurationDataSet();
            // The event type's name "Motion Started" is what the first test later reads back from
            // TriggerEvent.Name.
            dataSet.EventTypes.AddEventTypesRow(DateTime.UtcNow, MotionEventId.ToString(),
                "<EventType><Id>" + MotionEventId + "</Id><Name>Motion Started</Name><Generator><Type>Device</Type><Id></Id><Name></Name></Generator>" +
                "<Sources /><OccursGlobally>false</OccursGlobally><CounterEventId>" + Guid.Empty + "</CounterEventId></EventType>",
                "Device", "", true, "Motion Started");
            dataSet.Rules.AddRulesRow(DateTime.UtcNow, RuleId.ToString(), "Record on motion", "", RuleXml(delaySeconds), true, 100);

            var engine = new RuleEngine();
            factory = new RecordFactory(engine);
            engine.RegisterActionFactory(factory);
            engine.StartEventQueue();
            engine.SetConfiguration(new ConfigurationAdapter(dataSet));
            engine.Start();
            return engine;
        }

        /// <summary>
        /// Returns a copy taken under the lock, so entries that engine threads add later do not
        /// change what the caller asserts on. With seconds = 0 the deadline is already reached, so
        /// the loop does not wait and the call returns an immediate snapshot.
        /// </summary>
        private static List<(TriggerEvent TriggerEvent, List<Guid> Devices, Guid RuleId)> WaitForActions(RecordFactory factory, int count, int seconds = 10)
        {
            lock (factory.Executed)
            {
                var until = DateTime.UtcNow.AddSeconds(seconds);
                while (factory.Executed.Count < count && DateTime.UtcNow < until)
                    Monitor.Wait(factory.Executed, 200);
                return new List<(TriggerEvent, List<Guid>, Guid)>(factory.Executed);
            }
        }

        [Fact]
        public void MotionFromTheRulesCameraRunsTheRegisteredActionOnItsTargets()
        {
            var engine = StartEngine(out RecordFactory factory);
            try
            {
                var motion = new TriggerEvent(CameraId, MotionEventId);
                // Matching needs both the rule's source and its event type: the same event type
                // from OtherCameraId is not used in any rule.
                Assert.True(engine.IsUsedInRule(motion));
                Assert.False(engine.IsUsedInRule(new TriggerEvent(OtherCameraId, MotionEventId)));

                // The non-matching event is queued first, so the single action seen below shows
                // that it was ignored.
                engine.AddTriggerEvent(new TriggerEvent(OtherCameraId, MotionEventId));
                engine.AddTriggerEvent(motion);

                WaitForActions(factory, 1);
                // The first wait returns as soon as the matching action runs. The pause gives a
                // second, unexpected action time to appear before Assert.Single checks that there
                // is exactly one.
                Thread.Sleep(300);
                var executed = Assert.Single(WaitForActions(factory, 1));
                Assert.Same(motion, executed.TriggerEvent);
                // The engine fills in the trigger event's Name from the event type row.
                Assert.Equal("Motion Started", motion.Name);
                Assert.Equal(RuleId, executed.RuleId);
                // The device order follows the order in the DeviceIds parameter.
                Assert.Equal(new[] { CameraId, OtherCameraId }, executed.Devices);
            }
            finally
            {
                engine.Stop();
            }
        }

        [Fact]
        public void TargetsRemovedByARuleActionProcessingHandlerAreNotActedOn()
        {
            var engine = StartEngine(out RecordFactory factory);
            // The handler removes OtherCameraId from the expanded targets before the action runs,
            // and Execute receives those same, now smaller, TargetItems.
            engine.RuleActionProcessing += (sender, e) =>
            {
                Assert.Equal(RuleId, e.Rule.ID);
                foreach (ActionTarget target in e.ExpandedTargets)
                    target.TargetItems.Remove(OtherCameraId);
            };
            try
            {
                engine.AddTriggerEvent(new TriggerEvent(CameraId, MotionEventId));

                var executed = Assert.Single(WaitForActions(factory, 1));
                Assert.Equal(new[] { CameraId }, executed.Devices);
            }
            finally
            {
                engine.Stop();
            }
        }

        [Fact]
        public void ADelayedActionRunsAfterItsDelay()
        {
            var engine = StartEngine(out RecordFactory factory, "1");
            try
            {
                engine.AddTriggerEvent(new TriggerEvent(CameraId, MotionEventId));

                // A zero-second wait is an instant snapshot: with a one-second delay nothing has
                // run yet. The ten-second wait then allows the delayed action to complete.
                Assert.Empty(WaitForActions(factory, 1, 0));
                Assert.Single(WaitForActions(factory, 1, 10));
            }
            finally
            {
                engine.Stop();
            }
        }

        [Fact]
        public void AFactoryNameIsRegisteredOnce()
        {
            var engine = new RuleEngine();
            engine.RegisterActionFactory(new RecordFactory(engine));
            // Both factories carry the "Record" attribute. ThrowsAny accepts any exception type,
            // so the test checks only that the second registration is refused.
            Assert.ThrowsAny<Exception>(() => engine.RegisterActionFactory(new RecordFactory(engine)));
        }
    }
}
