using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Shared.Rule;
using Xunit;

namespace VideoOS.Tests.Shared
{
    /// <summary>
    /// 135's rule engine: rules and event types loaded from the configuration dataset, trigger
    /// events posted to the engine, the rule's condition tokens evaluated and its action run.
    /// </summary>
    public class RuleEngineTests
    {
        private static readonly Guid MotionEventId = new Guid("6eb95dd6-7ccc-4bce-99f8-af0d0b582d77");
        private static readonly Guid CameraId = new Guid("0c0ffee0-0000-4000-8000-000000000001");
        private static readonly Guid OtherCameraId = new Guid("0c0ffee0-0000-4000-8000-000000000002");

        [RuleActionFactory("Record", "8a4d2c3e-52cf-4a7d-9d8c-2d2b4bb8f0a1", ActionTargetType.Device)]
        private sealed class RecordingActionFactory : RuleActionFactory
        {
            public readonly List<TriggerEvent> Executed = new List<TriggerEvent>();

            public RecordingActionFactory() : base(null)
            {
            }

            public override IRuleAction CreateRuleAction(SubRule subRule, XmlNode actionNode)
            {
                return new RecordingAction(this);
            }

            private sealed class RecordingAction : RuleActionBase
            {
                private readonly RecordingActionFactory _factory;

                public RecordingAction(RecordingActionFactory factory)
                {
                    _factory = factory;
                }

                public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
                {
                    lock (_factory.Executed)
                    {
                        _factory.Executed.Add(triggerEvent);
                        Monitor.PulseAll(_factory.Executed);
                    }
                }
            }
        }

        private static string EventTypeXml(Guid id, string generatorType) =>
            "<EventType><Id>" + id + "</Id><Name>Motion Started</Name>" +
            "<Generator><Type>" + generatorType + "</Type><Id></Id><Name></Name></Generator>" +
            "<Sources /><OccursGlobally>false</OccursGlobally><CounterEventId>" + Guid.Empty + "</CounterEventId></EventType>";

        // A start rule on motion from one camera, true only on the week days given.
        private static string RuleXml(string weekdays) =>
            "<Rule><StartRule>" +
            "<RuleType type=\"Event\"><EventType>" + MotionEventId + "</EventType>" +
            "<Sources><SourceList><SourceId>" + CameraId + "</SourceId></SourceList></Sources></RuleType>" +
            "<Conditions><Condition>" +
            "<Token type=\"Function\" name=\"VideoOS.WeekdayIsOneOf\" />" +
            "<Token type=\"Value\" datatype=\"StringArray\"><Value datatype=\"String\">" + weekdays + "</Value></Token>" +
            "</Condition></Conditions>" +
            "<Actions><Action name=\"Record\" instanceId=\"" + Guid.NewGuid() + "\" /></Actions>" +
            "</StartRule></Rule>";

        private static RuleEngine StartEngine(RecordingActionFactory factory, string weekdays)
        {
            var dataSet = new ConfigurationDataSet();
            dataSet.EventTypes.AddEventTypesRow(DateTime.UtcNow, MotionEventId.ToString(), EventTypeXml(MotionEventId, "Device"), "Device", "", true, "Motion Started");
            dataSet.Rules.AddRulesRow(DateTime.UtcNow, Guid.NewGuid().ToString(), "Record on motion", "", RuleXml(weekdays), true, 100);

            var engine = new RuleEngine(null);
            engine.RegisterActionFactory("Record", factory);
            engine.SetConfiguration(dataSet);
            engine.Start();
            return engine;
        }

        private static List<TriggerEvent> WaitForActions(RecordingActionFactory factory, int count)
        {
            lock (factory.Executed)
            {
                var until = DateTime.UtcNow.AddSeconds(10);
                while (factory.Executed.Count < count && DateTime.UtcNow < until)
                {
                    Monitor.Wait(factory.Executed, 200);
                }
                return new List<TriggerEvent>(factory.Executed);
            }
        }

        [Fact]
        public void MotionFromTheRulesCameraOnAMatchingDayRunsTheAction()
        {
            var factory = new RecordingActionFactory();
            // 2024-01-01 (local noon) was a Monday.
            var monday = new DateTime(2024, 1, 1, 12, 0, 0, DateTimeKind.Local).ToUniversalTime();
            var tuesday = monday.AddDays(1);
            var engine = StartEngine(factory, "Monday");
            try
            {
                engine.AddTriggerEvent(new TriggerEvent(OtherCameraId, MotionEventId, monday));
                engine.AddTriggerEvent(new TriggerEvent(CameraId, MotionEventId, tuesday));
                engine.AddTriggerEvent(new TriggerEvent(CameraId, MotionEventId, monday));

                var executed = WaitForActions(factory, 1);
                Thread.Sleep(300);
                executed = WaitForActions(factory, 1);

                var only = Assert.Single(executed);
                Assert.Equal(CameraId, only.SourceId);
                Assert.Equal(monday, only.Time);
            }
            finally
            {
                engine.Stop();
            }
        }

        private static bool ConditionIsTrue(string tokens)
        {
            var document = new XmlDocument();
            document.LoadXml("<Conditions><Condition>" + tokens + "</Condition></Conditions>");
            var condition = new RuleCondition();
            condition.Initialize(document.DocumentElement, null);
            return condition.IsTrue(new TriggerEvent(CameraId, MotionEventId, DateTime.UtcNow));
        }

        private static string Value(bool value) => "<Token type=\"Value\" datatype=\"Boolean\">" + (value ? "true" : "false") + "</Token>";
        private static string Operator(string name) => "<Token type=\"Operator\">" + name + "</Token>";
        private static string Parenthesis(string side) => "<Token type=\"Parenthesis\">" + side + "</Token>";

        [Fact]
        public void ConditionTokensBindAndBeforeOrAndNotToTheWholeParenthesis()
        {
            // true Or (false And false): And is taken first.
            Assert.True(ConditionIsTrue(Value(true) + Operator("Or") + Value(false) + Operator("And") + Value(false)));
            // Not (false Or true): Not applies to the parenthesised group, not to its first value.
            Assert.False(ConditionIsTrue("<Token type=\"UnaryOperator\">Not</Token>" + Parenthesis("(") + Value(false) + Operator("Or") + Value(true) + Parenthesis(")")));
        }

        [Fact]
        public void DayOfWeekBetweenTheSameDayMatchesOnlyThatDay()
        {
            var document = new XmlDocument();
            string monday = "<Token type=\"Value\" datatype=\"Integer\">1</Token>";
            document.LoadXml("<Conditions><Condition><Token type=\"Function\" name=\"VideoOS.DayOfWeekBetween\"/>" + Parenthesis("(") + monday + monday + Parenthesis(")") + "</Condition></Conditions>");
            var condition = new RuleCondition();
            condition.Initialize(document.DocumentElement, null);
            var mondayNoon = new DateTime(2024, 1, 1, 12, 0, 0, DateTimeKind.Local).ToUniversalTime();

            Assert.True(condition.IsTrue(new TriggerEvent(CameraId, MotionEventId, mondayNoon)));
            Assert.False(condition.IsTrue(new TriggerEvent(CameraId, MotionEventId, mondayNoon.AddDays(1))));
        }

        [Fact]
        public void AConditionWithAMissingOperandIsReportedAsARuleException()
        {
            Assert.Throws<RuleException>(() => ConditionIsTrue(Value(true) + Operator("And")));
        }
    }
}
