/*
 * Tests the access control plug-ins and AccessControlSystemConfigurationManager without a running
 * event server. Helpers build a system from the test door plug-in and hold it in a manager under
 * the administration environment. Where the event server must be asked again, the manager gets a
 * client for a closed port, so each request fails. Indications are delivered by calling the
 * manager's handlers directly with built messages. The static EnvironmentManager.Instance is
 * replaced here, so the class joins the collection of that name, whose tests xUnit runs one at a
 * time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.AccessControl.Plugin;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.PluginWrappers;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using VideoOS.Tests.EventServerCommunication;
using VideoOS.Tests.Platform;
using Xunit;
using AccessControlMessage = VideoOS.Platform.AccessControl.Message;
using AccessControlInternalMessage = VideoOS.Platform.AccessControl.Internal.Message;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.Tests.AccessControl
{
    /// <summary>The management client's environment, where the admin plug-in shows its nodes; it takes receivers and routes nothing.</summary>
    internal class AdministrationHost : TestHostEnvironment
    {
        public override EnvironmentType EnvironmentType => EnvironmentType.Administration;
        /// <summary>
        /// Returns a fresh object as the registration handle, and UnRegisterReceiver ignores it.
        /// Code under test can therefore register for messages, although nothing is ever delivered
        /// through the registration.
        /// </summary>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter) => new object();
        public override void UnRegisterReceiver(object registeredReceiver) { }
    }

    [Collection("EnvironmentManager.Instance")]
    public class AccessControlAdminPluginTests
    {
        /// <summary>
        /// Ids by which GetPluginDefinition finds the rules integration and the admin plug-in; the
        /// third is the kind expected on the admin plug-in's root node.
        /// </summary>
        private static readonly Guid ItemIntegrationPluginId = new Guid("FE9AA43F-508C-469F-93E7-94AB47F8E823");
        private static readonly Guid AdminPluginId = new Guid("BB529DE8-608E-4EBB-B796-889504E54670");
        private static readonly Guid AccessControlSystemsKind = new Guid("B71FD628-E593-42FC-B528-5A927EA9BDA4");

        /// <summary>A system of the test door plug-in as the event server holds it: its configuration fetched from the plug-in.</summary>
        private static AccessControlSystemManager DoorSystem()
        {
            var plugin = new ACPluginWrapper(new TestDoorPlugin());
            ACSystemWrapper system = plugin.GenerateAccessControlSystem();
            system.Init(null);
            ACConfiguration fetched = null;
            // The handler only keeps the configuration. It is read right after
            // StartFetchConfiguration returns, so the manager gets it only if the event was raised
            // during that call, and gets null otherwise.
            system.ConfigurationManager.FetchConfigurationStatusChanged += (sender, e) => fetched = e.ACConfiguration;
            system.ConfigurationManager.StartFetchConfiguration();
            // A new system id on every call, so systems from different tests never match. The
            // property list is empty.
            var manager = new AccessControlSystemManager(Guid.NewGuid(), "Test doors", plugin.Id, new List<Property>());
            manager.SetAcConfiguration(fetched);
            return manager;
        }

        /// <summary>A configuration manager that holds the given system, as after its start.</summary>
        private static AccessControlSystemConfigurationManager Holding(AccessControlSystemManager system)
        {
            // The environment is set before the manager is created, so the manager is made under
            // the administration host.
            EnvironmentManager.Instance = new AdministrationHost();
            var configurationManager = new AccessControlSystemConfigurationManager();
            // Only this one system is held. States, holders and events carrying any other system
            // id find nothing here.
            configurationManager.AddAccessControlSystem(new AccessControlSystem(system.Id, system.Name), system);
            return configurationManager;
        }

        /// <summary>The client of an event server that is not there (a closed port of this machine).</summary>
        private static AccessControlClient UnreachableEventServer()
        {
            // ClosedPort gives a port on which nothing listens, so every request this client makes
            // fails.
            ServerId site = EventServerSiteConfiguration.LogOn(EventServerSiteConfiguration.ClosedPort());
            return new AccessControlClientManager().GetClient(site);
        }

        /// <summary>Hands the manager its client, as Start does before it loads the systems.</summary>
        private static void UseClient(AccessControlSystemConfigurationManager configurationManager, AccessControlClient client) =>
            typeof(AccessControlSystemConfigurationManager).GetField("_accessControlClient", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(configurationManager, client);

        /// <summary>
        /// SeqNo orders the states of one door; the manager compares it to decide whether an
        /// incoming state replaces the held one.
        /// </summary>
        private static AccessControlState State(AccessControlSystemManager system, Guid instanceId, long seqNo) =>
            new AccessControlState { AccessControlSystemId = system.Id, AccessControlOperationableInstanceId = instanceId, SeqNo = seqNo };

        /// <summary>
        /// Wraps each state as the new state of its own change info, in the given order, inside a
        /// StatesChangedIndication message.
        /// </summary>
        private static Message StatesChanged(params AccessControlState[] states) =>
            new Message(AccessControlInternalMessage.AccessControl.StatesChangedIndication,
                new AccessControlMessage.StatesChangedData { StateChangedInfos = states.Select(s => new AccessControlMessage.StateChangedInfo { NewAccessControlState = s }).ToList() });

        [Fact]
        public void BothPluginDefinitionsLoadFromTheirFolderAndListTheirNodesActionsAndOptions()
        {
            EnvironmentManager.Instance = new AdministrationHost();
            // Logging on to the site registers its event server there, even though nothing listens
            // on its port.
            EventServerSiteConfiguration.LogOn(EventServerSiteConfiguration.ClosedPort());
            // A fresh folder holding only the plug-in assembly, so this assembly is the only one
            // InitializeMore finds there.
            string folder = Path.Combine(Path.GetTempPath(), "AccessControlPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoOS.AccessControl.Plugin.dll"), Path.Combine(folder, "VideoOS.AccessControl.Plugin.dll"));

            PluginManager.InitializeMore(folder);

            // The rules integration: access control servers with their units, and on a corporate site
            // the event sources and access request notifications that rules use; its rule actions.
            PluginDefinition integration = PluginManager.GetPluginDefinition(ItemIntegrationPluginId);
            // The nodes exist only after Init; before it, ItemNodes is null.
            Assert.Null(integration.ItemNodes);
            integration.Init();
            // Assert.Equal on sequences also checks order: servers first, then event sources, then
            // the third kind.
            Assert.Equal(new[] { AccessControlKind.AccessControlServerKind, AccessControlKind.AccessControlEventSourceKind, new Guid("8C65A718-9A1E-4615-AE0B-9BDB0B5D6B75") },
                integration.ItemNodes.Select(n => n.ItemKind));
            // The server node has exactly one child node, and it is the unit node.
            Assert.Equal(AccessControlKind.AccessControlUnitKind, Assert.Single(integration.ItemNodes[0].ItemNodes).ItemKind);
            Assert.Equal("AccessControlActionManager", integration.ActionManager.GetType().Name);

            // The admin plug-in: one access control node over the systems, its security actions and
            // its options page (the event server is registered at the site).
            PluginDefinition admin = PluginManager.GetPluginDefinition(AdminPluginId);
            admin.Init();
            ItemNode root = Assert.Single(admin.ItemNodes);
            Assert.Equal(AccessControlSystemsKind, root.ItemKind);
            Assert.Equal(ItemsAllowed.Single, root.ItemsAllowed);
            Assert.Equal("AccessControlPluginItemManager", root.ItemManager.GetType().Name);
            // The four security actions must appear in exactly this order.
            Assert.Equal(new[] { "GENERIC_WRITE", "GENERIC_READ", "VIEW_CARDHOLDER_TAB", "GENERIC_NOTIFY" }, admin.SecurityActions.Select(a => a.ActionId));
            Assert.Equal("AccessControlToolsOptionsDialogPlugin", Assert.Single(admin.ToolsOptionsDialogPlugins).GetType().Name);
            admin.Close();
        }

        [Fact]
        public void ANewerStateIsHeldAnOlderOneIsAnsweredWithTheHeldStateAndStatesOfUnknownSystemsAreDropped()
        {
            AccessControlSystemManager system = DoorSystem();
            AccessControlSystemConfigurationManager configurationManager = Holding(system);
            AccessControlUnit door = DoorHelper.GetDoorUnits(system).First();
            var reported = new List<AccessControlState>();
            configurationManager.StatesChanged += (sender, e) => reported.AddRange(e.ChangedStates);

            AccessControlState second = State(system, door.Id, 2);
            // This is the first state for the door, so SeqNo 2 is held and reported.
            configurationManager.StatesChangedIndicationHandler(StatesChanged(second), null, null);
            // SeqNo 1 is older than the held 2. The held state is reported again in its place and
            // stays held.
            configurationManager.StatesChangedIndicationHandler(StatesChanged(State(system, door.Id, 1)), null, null);
            // Same door id, but a system id the manager does not hold, so nothing is reported.
            configurationManager.StatesChangedIndicationHandler(StatesChanged(new AccessControlState { AccessControlSystemId = Guid.NewGuid(), AccessControlOperationableInstanceId = door.Id, SeqNo = 3 }), null, null);

            // Two reports of the same instance: one for the newer state and one answering the
            // older state.
            Assert.Equal(new[] { second, second }, reported);
            Assert.Same(second, configurationManager.GetState(door));
        }

        [Fact]
        public void InvalidatedStatesAreAskedForAgainAndWithoutIdsEveryStateOfTheSystemIsInvalidated()
        {
            AccessControlSystemManager system = DoorSystem();
            AccessControlSystemConfigurationManager configurationManager = Holding(system);
            List<AccessControlUnit> doors = DoorHelper.GetDoorUnits(system).ToList();
            // Every door gets a held state with SeqNo 1 before the unreachable client is set, so
            // these states are taken without asking the event server.
            configurationManager.StatesChangedIndicationHandler(StatesChanged(doors.Select(d => State(system, d.Id, 1)).ToArray()), null, null);
            UseClient(configurationManager, UnreachableEventServer());
            var invalidated = new List<AccessControlSystemConfigurationManager.StatesInvalidatedEventArgs>();
            configurationManager.StatesInvalidated += (sender, e) => invalidated.Add(e);

            // Invalidates only the first door of the held system.
            configurationManager.StatesInvalidatedIndicationHandler(new Message(AccessControlInternalMessage.AccessControl.StatesInvalidatedIndication,
                new AccessControlInternalMessage.StatesInvalidatedData { StatesInvalidatedInfos = new[] { new AccessControlInternalMessage.StatesInvalidatedInfo { AccessControlSystemId = system.Id, AccessControlOperationableInstanceIds = new[] { doors[0].Id } } } }), null, null);

            // The invalidated door's state is asked of the event server, which is not there.
            Assert.Null(configurationManager.GetState(doors[0]));
            // The other door keeps its state, and exactly one invalidation event names the held
            // system manager.
            Assert.Equal(1, configurationManager.GetState(doors[1]).SeqNo);
            Assert.Same(system, invalidated.Single().AccessControlSystem);

            // An empty id list invalidates every state of the system.
            configurationManager.StatesInvalidatedIndicationHandler(new Message(AccessControlInternalMessage.AccessControl.StatesInvalidatedIndication,
                new AccessControlInternalMessage.StatesInvalidatedData { StatesInvalidatedInfos = new[] { new AccessControlInternalMessage.StatesInvalidatedInfo { AccessControlSystemId = system.Id, AccessControlOperationableInstanceIds = new Guid[0] } } }), null, null);

            // The second door is now asked for again too and gets nothing. The second event lists
            // both doors, including the first, which already had no state.
            Assert.Null(configurationManager.GetState(doors[1]));
            Assert.Contains(doors[0].Id, invalidated[1].InvalidatedOperationableInstances.Select(i => i.Id));
            Assert.Contains(doors[1].Id, invalidated[1].InvalidatedOperationableInstances.Select(i => i.Id));
        }

        [Fact]
        public void CredentialHoldersKeepTheNewestAndAnInvalidationWithoutIdsEmptiesTheSystemsHolders()
        {
            AccessControlSystemManager system = DoorSystem();
            AccessControlSystemConfigurationManager configurationManager = Holding(system);
            UseClient(configurationManager, UnreachableEventServer());
            // Same holder id in the same system, with SeqNo 5 and 4. The newer one is sent first,
            // so the older one arrives second and must be ignored.
            var newer = new AccessControlCredentialHolder { AccessControlSystemId = system.Id, AccessControlCredentialHolderId = "card 42", SeqNo = 5 };
            var older = new AccessControlCredentialHolder { AccessControlSystemId = system.Id, AccessControlCredentialHolderId = "card 42", SeqNo = 4 };
            var invalidatedIds = new List<IEnumerable<string>>();
            configurationManager.CredentialHoldersInvalidated += (sender, e) => invalidatedIds.Add(e.InvalidatedCredentialHolderIds);

            foreach (AccessControlCredentialHolder holder in new[] { newer, older })
            {
                configurationManager.CredentialHoldersChangedIndicationHandler(new Message(AccessControlInternalMessage.AccessControl.CredentialHoldersChangedIndication,
                    new AccessControlMessage.CredentialHoldersChangedData { AccessControlCredentialHolders = new[] { holder } }), null, null);
            }
            // The instance kept is the newer one, not the older one that arrived later.
            Assert.Same(newer, configurationManager.GetCredentialHolder(system.Id, "card 42"));

            // The info names only the system, with no holder ids, so every holder of that system
            // is dropped.
            configurationManager.CredentialHoldersInvalidatedIndicationHandler(new Message(AccessControlInternalMessage.AccessControl.CredentialHoldersInvalidatedIndication,
                new AccessControlInternalMessage.CredentialHoldersInvalidatedData { CredentialHoldersInvalidatedInfos = new[] { new AccessControlInternalMessage.CredentialHoldersInvalidatedInfo { AccessControlSystemId = system.Id } } }), null, null);

            // One event, carrying an empty id list rather than the ids of the dropped holders.
            Assert.Empty(Assert.Single(invalidatedIds));
            // Asked of the event server again, which is not there.
            Assert.Null(configurationManager.GetCredentialHolder(system.Id, "card 42"));
        }

        [Fact]
        public void OnlyEventsOfAHeldSystemWhoseTypeAndSourceItKnowsAreRaised()
        {
            AccessControlSystemManager system = DoorSystem();
            AccessControlSystemConfigurationManager configurationManager = Holding(system);
            // Single requires the test plug-in's system to have exactly one event type. Its first
            // door unit serves as the event source.
            Guid eventType = system.GetAccessControlElements(typeof(AccessControlEventType)).Single().Id;
            Guid door = DoorHelper.GetDoorUnits(system).First().Id;
            var raised = new List<AccessControlSystemConfigurationManager.EventOccurredEventArgs>();
            configurationManager.EventOccurred += (sender, e) => raised.Add(e);

            var known = new AccessControlEvent { AccessControlSystemId = system.Id, AccessControlEventTypeId = eventType, AccessControlEventSourceId = door };
            var unknownType = new AccessControlEvent { AccessControlSystemId = system.Id, AccessControlEventTypeId = Guid.NewGuid(), AccessControlEventSourceId = door };
            var unknownSystem = new AccessControlEvent { AccessControlSystemId = Guid.NewGuid(), AccessControlEventTypeId = eventType, AccessControlEventSourceId = door };
            // Three events in one indication. Only the first has a type the system knows and a
            // system the manager holds.
            configurationManager.NewEventsIndicationHandler(new Message(MessageId.Server.NewEventsIndication, new BaseEvent[] { known, unknownType, unknownSystem }), null, null);

            AccessControlSystemConfigurationManager.EventOccurredEventArgs occurred = Assert.Single(raised);
            Assert.Same(known, occurred.AccessControlEvent);
            // The raised args carry the same event object and the held system manager.
            Assert.Same(system, occurred.AccessControlSystem);
        }

        [Fact]
        public void DeletingASystemWhileTheEventServerIsNotThereFailsAndKeepsTheSystem()
        {
            AccessControlSystemManager system = DoorSystem();
            AccessControlSystemConfigurationManager configurationManager = Holding(system);
            UseClient(configurationManager, UnreachableEventServer());
            bool listChanged = false;
            configurationManager.AvailableAccessControlSystemsChanged += (sender, e) => listChanged = true;

            // Deleting needs the event server. With the unreachable client it returns false
            // instead of throwing.
            Assert.False(configurationManager.DeleteAccessControlSystemItem(system));

            // The system is still the only one held, and no list change was announced.
            Assert.Same(system, Assert.Single(configurationManager.AccessControlSystems));
            Assert.False(listChanged);
        }
    }
}
