/*
 * Provides a minimal access control plug-in whose system has two doors, one event type, and no
 * connection, credential, command or state managers. GenerateAccessControlSystem creates a new
 * TestDoorSystem on each call and keeps the latest one in System, so a test can raise events on
 * the instance that the wrapper holds. The system's configuration manager answers
 * StartFetchConfiguration by building its element list and firing the status event synchronously.
 * Its event manager forwards AccessGranted events through FireEventsOccurred. Elements refer to
 * each other by string id: the units name their unit type, the server names its server type, and
 * the unit type lists the event type ids it can raise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.AccessControl.TypeCategories;

namespace VideoOS.Tests.AccessControl
{
    /// <summary>An access control plug-in for a controller with two doors, as an integration writes it.</summary>
    internal class TestDoorPlugin : ACPlugin
    {
        /// <summary>
        /// This is set only by GenerateAccessControlSystem; it is null until that call and is
        /// replaced on every call.
        /// </summary>
        public TestDoorSystem System { get; private set; }

        /// <summary>
        /// Every read returns the same Guid, so the wrapper and each system manager built from it
        /// see one plug-in identity.
        /// </summary>
        public override Guid Id => new Guid("6E1F3A52-2C4B-4F0D-8B7A-1D9C5E3F7A10");
        public override string Name => "Test door controller";
        public override Image Icon => null;
        public override Version Version => new Version(1, 0);
        public override string VersionText => "1.0";
        public override void Init() { }
        public override void Close() { }
        public override IEnumerable<ACIconInfo> GetIcons() => new ACIconInfo[0];
        public override IEnumerable<ACCategoryInfo> GetCategories() => new ACCategoryInfo[0];
        public override IEnumerable<ACPropertyDefinition> GetPropertyDefinitions() => new ACPropertyDefinition[0];
        public override ACPropertyValidationResult ValidateProperties(IEnumerable<ACProperty> properties) => new ACPropertyValidationResult();
        /// <summary>
        /// The assignment expression both stores the new system and returns it.
        /// </summary>
        public override ACSystem GenerateAccessControlSystem() => System = new TestDoorSystem();
    }

    internal class TestDoorSystem : ACSystem
    {
        /// <summary>
        /// Each system creates its managers once and returns the same instances, so the event
        /// manager that the wrapper subscribes to is the one AccessGranted raises on.
        /// </summary>
        private readonly TestConfigurationManager _configurationManager = new TestConfigurationManager();
        private readonly TestEventManager _eventManager = new TestEventManager();

        public override void SetProperties(IEnumerable<ACProperty> properties) { }
        public override void Init(ACConfiguration acConfiguration) { }
        public override void Close() { }
        /// <summary>
        /// The managers that the tests never use return null.
        /// </summary>
        public override ACConnectionManager ConnectionManager => null;
        public override ACConfigurationManager ConfigurationManager => _configurationManager;
        public override ACCredentialHolderManager CredentialHolderManager => null;
        public override ACCommandManager CommandManager => null;
        public override ACStateManager StateManager => null;
        public override ACEventManager EventManager => _eventManager;
        public override IEnumerable<ACExternalCommand> ExternalCommands => new ACExternalCommand[0];

        /// <summary>A card is accepted at a door of the controller.</summary>
        public void AccessGranted(string doorId, string cardHolderId)
        {
            // Each event gets a new id in the 32-digit "N" format; the type id "granted" and the
            // doorId must match ids from StartFetchConfiguration for the host to resolve them.
            _eventManager.Raise(new ACEvent(Guid.NewGuid().ToString("N"), "granted", doorId, DateTime.UtcNow, "Access granted", null,
                new[] { cardHolderId }, null, null));
        }
    }

    internal class TestConfigurationManager : ACConfigurationManager
    {
        /// <summary>The controller's configuration is at hand, so the fetch completes at once.</summary>
        public override void StartFetchConfiguration()
        {
            // Ids point within this same list: the server names "controllerType", both doors name
            // "doorType", and the door type names "granted" as its event type.
            var elements = new ACElement[]
            {
                new ACEventType("granted", "Access granted", ACBuiltInIconKeys.None, null, new[] { ACBuiltInEventTypeCategories.CredentialHolderAccessGranted }),
                new ACServerType("controllerType", "Door controller", ACBuiltInIconKeys.Server, null, null, null, null, null),
                new ACServer("controller", "Controller 1", ACBuiltInIconKeys.Server, null, "controllerType"),
                new ACUnitType("doorType", "Door", ACBuiltInIconKeys.Door, null, new[] { ACBuiltInUnitTypeCategories.Door }, null, null, new[] { "granted" }),
                new ACUnit("front", "Front door", ACBuiltInIconKeys.Door, null, "doorType", null),
                new ACUnit("back", "Back door", ACBuiltInIconKeys.Door, null, "doorType", null),
            };
            // The event fires synchronously inside StartFetchConfiguration, so a handler attached
            // beforehand holds the configuration by the time the call returns.
            FireFetchConfigurationStatusChanged(new ACFetchConfigurationStatusChangedEventArgs(ACConfiguration.CreateACConfiguration(DateTime.UtcNow, elements)));
        }

        /// <summary>
        /// There is nothing to cancel, because the fetch has already finished by the time
        /// StartFetchConfiguration returns.
        /// </summary>
        public override void CancelFetchConfiguration() { }
        public override void ApplyConfiguration(ACConfiguration acConfiguration) { }
    }

    internal class TestEventManager : ACEventManager
    {
        /// <summary>
        /// The single event is wrapped in an array because FireEventsOccurred takes a collection.
        /// </summary>
        public void Raise(ACEvent acEvent) => FireEventsOccurred(new[] { acEvent });
    }
}
