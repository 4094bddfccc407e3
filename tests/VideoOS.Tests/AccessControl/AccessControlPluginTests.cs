/*
 * Drives the test door plug-in through the platform's wrappers the way the event server does, then
 * checks the configuration, licence state, events and stored form that come out.
 * FetchConfiguration initialises the wrapped system, subscribes to its configuration manager's
 * status event and starts the fetch. The result is read back from a local that the handler
 * captures, so it depends on the fetch raising the event before StartFetchConfiguration returns.
 * Both tests set or depend on EnvironmentManager.Instance, so the class sits in that xUnit
 * collection and does not run in parallel with other classes that share it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.PluginWrappers;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.Data;
using VideoOS.Tests.Platform;
using Xunit;

namespace VideoOS.Tests.AccessControl
{
    [Collection("EnvironmentManager.Instance")]
    public class AccessControlPluginTests
    {
        /// <summary>As the event server does: generate and initialise the plug-in's system, then fetch its configuration.</summary>
        private static ACConfiguration FetchConfiguration(ACSystemWrapper system)
        {
            system.Init(null);
            ACConfiguration fetched = null;
            // The handler is attached before the fetch starts because TestConfigurationManager
            // fires during StartFetchConfiguration; attaching it afterwards would leave fetched
            // null.
            system.ConfigurationManager.FetchConfigurationStatusChanged += (sender, e) => fetched = e.ACConfiguration;
            system.ConfigurationManager.StartFetchConfiguration();
            return fetched;
        }

        [Fact]
        public void PluginSystemReportsItsDoorsAndEventTypesAndItsEventReachesTheWrapperSubscriber()
        {
            var testPlugin = new TestDoorPlugin();
            var plugin = new ACPluginWrapper(testPlugin);
            plugin.Init();
            ACSystemWrapper system = plugin.GenerateAccessControlSystem();
            // The manager is tied to the plug-in only by the wrapper's id and starts with no
            // properties; it gets its elements only from SetAcConfiguration below.
            var manager = new AccessControlSystemManager(Guid.NewGuid(), "Test doors", plugin.Id, new List<Property>());
            // Registered with a licence manager that holds no licence.
            new AccessControlLicenseManager().RegisterSystemManager(manager);
            manager.SetAcConfiguration(FetchConfiguration(system));

            // Names are sorted before comparing because the assertion does not depend on the order
            // in which the configuration lists its units.
            List<AccessControlUnit> doors = DoorHelper.GetDoorUnits(manager).ToList();
            Assert.Equal(new[] { "Back door", "Front door" }, doors.Select(d => d.Name).OrderBy(n => n));
            Assert.Equal(new[] { "Access granted" }, manager.GetAccessControlElements(typeof(AccessControlEventType)).Select(e => e.Name));
            // Without a licence no door is licensed.
            Assert.All(doors, d => Assert.False(d.Licensed));

            var received = new List<ACEvent>();
            // Subscribing on the wrapper's event manager, not the plug-in's own, checks that the
            // wrapper relays events that the plug-in raises.
            system.EventManager.EventsOccurred += (sender, e) => received.AddRange(e.ACEvents);
            // The asserts below resolve the event's type id and source id through the manager, so
            // those ids must match elements that the manager got from the fetched configuration.
            testPlugin.System.AccessGranted("front", "card 42");

            ACEvent acEvent = Assert.Single(received);
            Assert.Equal("Access granted", manager.GetAccessControlElement(acEvent.EventTypeId).Name);
            Assert.Equal("Front door", manager.GetAccessControlElement(acEvent.SourceOperationableInstanceId).Name);
            // The card holder id reaches the subscriber unchanged, as the only related credential
            // holder.
            Assert.Equal(new[] { "card 42" }, acEvent.RelatedCredentialHolderIds);
        }

        [Fact]
        public void StoredSystemIsRestoredWithItsDoorsAndEventTypes()
        {
            // Storing a configuration logs through the host's environment.
            EnvironmentManager.Instance = new TestHostEnvironment();
            var plugin = new ACPluginWrapper(new TestDoorPlugin());
            var manager = new AccessControlSystemManager(Guid.NewGuid(), "Test doors", plugin.Id, new List<Property>());
            manager.SetAcConfiguration(FetchConfiguration(plugin.GenerateAccessControlSystem()));

            // As the event server restores a system that it has stored.
            var restored = new AccessControlSystemManager(manager.Id, manager.SerializeAccessControlSystem());

            // The restored manager gets only the id and the serialised text, so the doors and the
            // event type must be rebuilt from that text alone.
            Assert.Equal(new[] { "Back door", "Front door" }, DoorHelper.GetDoorUnits(restored).Select(d => d.Name).OrderBy(n => n));
            Assert.Equal(new[] { "Access granted" }, restored.GetAccessControlElements(typeof(AccessControlEventType)).Select(e => e.Name));
        }
    }
}
