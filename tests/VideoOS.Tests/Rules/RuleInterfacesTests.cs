/*
 * Tests RuleActionFactoryBase's static readers on hand-built Action elements, and how TriggerEvent
 * takes its time and target devices from metadata and keeps them through Clone. Action parses the
 * XML text and returns its root element, the node those readers take.
 */
using System;
using System.Xml;
using VideoOS.Rules.Interfaces;
using Xunit;

namespace VideoOS.Tests.Rules
{
    public class RuleInterfacesTests
    {
        private static XmlNode Action(string xml)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        [Fact]
        public void RuleActionFactoryReadsTheActionParametersOfARule()
        {
            // The DeviceIds value mixes a "; " separator and a "," separator, and BuildGuidArray
            // still returns all three IDs in order.
            Guid a = Guid.NewGuid(), b = Guid.NewGuid(), c = Guid.NewGuid(), instance = Guid.NewGuid();
            XmlNode action = Action(
                "<Action instanceId='" + instance + "'>" +
                "<Parameter name='Delay'>30</Parameter>" +
                "<Parameter name='DeviceIds'>" + a + "; " + b + "," + c + "</Parameter>" +
                "</Action>");

            Assert.Equal(TimeSpan.FromSeconds(30), RuleActionFactoryBase.ParseDelay(action));
            // There is no Priority parameter, so the result is the default of 1.
            Assert.Equal(1, RuleActionFactoryBase.ParsePriority(action));
            Assert.Equal(instance, RuleActionFactoryBase.ParseInstanceId(action));
            Assert.Equal(new[] { a, b, c },
                RuleActionFactoryBase.BuildGuidArray(RuleActionFactoryBase.GetActionParameterByName(action, "DeviceIds")));
            // No DeviceGroupIds parameter exists, and BuildGuidArray turns whatever
            // GetActionParameterByName returns for it into an empty array.
            Assert.Empty(RuleActionFactoryBase.BuildGuidArray(RuleActionFactoryBase.GetActionParameterByName(action, "DeviceGroupIds")));
        }

        [Fact]
        public void BadActionParametersAreRefusedAsRuleConfigurationErrors()
        {
            // Delay and Priority are not numbers, and the element has no instanceId attribute. All
            // three readers must throw RuleConfigurationException rather than fall back to a
            // default.
            XmlNode action = Action("<Action><Parameter name='Delay'>soon</Parameter><Parameter name='Priority'>high</Parameter></Action>");

            Assert.Throws<RuleConfigurationException>(() => RuleActionFactoryBase.ParseDelay(action));
            Assert.Throws<RuleConfigurationException>(() => RuleActionFactoryBase.ParsePriority(action));
            Assert.Throws<RuleConfigurationException>(() => RuleActionFactoryBase.ParseInstanceId(action));
        }

        [Fact]
        public void TriggerEventTakesItsTimeAndTargetDevicesFromItsMetadata()
        {
            Guid device = Guid.NewGuid();
            var metadata = new EventMetaDataCollection();
            metadata.SetMetadataAsString(EventMetadataNames.CustomData,
                "<CustomData><Timestamp>2023-05-01T10:00:00+02:00</Timestamp></CustomData>");
            // The second deviceId element is empty and is dropped, so only the one device
            // survives.
            metadata.SetMetadataAsString(EventMetadataNames.EventTargetDevices,
                "<Devices><deviceId>" + device + "</deviceId><deviceId></deviceId></Devices>");

            var triggerEvent = new TriggerEvent(Guid.NewGuid(), Guid.NewGuid(), metadata) { IsRemoteEvent = true, HasBeenProcessedByEventServer = true };

            // The timestamp's +02:00 offset is removed, so 10:00 local becomes 08:00 UTC.
            Assert.Equal(new DateTime(2023, 5, 1, 8, 0, 0, DateTimeKind.Utc), triggerEvent.Time);
            Assert.Equal(new[] { device }, triggerEvent.TargetDeviceIds);
            // The clone keeps both flags, the time parsed from metadata and the target devices.
            TriggerEvent clone = triggerEvent.Clone();
            Assert.True(clone.IsRemoteEvent);
            Assert.True(clone.HasBeenProcessedByEventServer);
            Assert.Equal(triggerEvent.Time, clone.Time);
            Assert.Equal(new[] { device }, clone.TargetDeviceIds);

            // Without a readable timestamp the event keeps the time it was raised.
            DateTime before = DateTime.UtcNow;
            // With empty metadata, Time must lie between the moment before construction and the
            // moment after it.
            var legacy = new TriggerEvent(Guid.NewGuid(), Guid.NewGuid(), new EventMetaDataCollection());
            Assert.InRange(legacy.Time, before, DateTime.UtcNow);
        }
    }
}
