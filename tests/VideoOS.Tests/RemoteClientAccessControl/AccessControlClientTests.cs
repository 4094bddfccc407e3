/*
 * Drives the access control part of the desktop client without a window. A shared Autofac
 * container is built once from a host module and the access control module. A door system from a
 * test plug-in is serialized into the login info, which stands in for an event server answer, so
 * the manager, the workspace view models and the event filter all run on that configuration. Other
 * tests cover a login whose event server never answers, the registered option and views, and how
 * event searches are built from a cardholder and door units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Autofac;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.PluginWrappers;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.RemoteClient.AccessControl.QuadaRo;
using VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace;
using VideoOS.RemoteClient.AccessControl.UI.Login;
using VideoOS.RemoteClient.AccessControl.ViewModel;
using VideoOS.Tests.AccessControl;
using VideoOS.Tests.EventServerCommunication;
using VideoOS.Tests.Platform;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;
using Xunit;
using AccessControlSystemData = VideoOS.Platform.AccessControl.Internal.Data.AccessControlSystem;

namespace VideoOS.Tests.RemoteClientAccessControl
{
    /// <summary>The client's OEM resources: only the company name (its icon is a WPF image, which the tests do not load).</summary>
    internal class OemResources : RealProxy
    {
        /// <summary>
        /// Builds a transparent proxy that implements IOemResourceController, so every interface
        /// member is handled by Invoke.
        /// </summary>
        public OemResources() : base(typeof(IOemResourceController)) { }

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            // The company name getter returns "Test company"; every other call returns null, with
            // no out arguments.
            return new ReturnMessage(call.MethodName == "get_CompanyNameString" ? "Test company" : null, null, 0, call.LogicalCallContext, call);
        }
    }

    /// <summary>What the desktop client hands the access control part: its view locator, options and OEM resources.</summary>
    internal class ClientHost : Module, IViewLocatorController, IOptionManager
    {
        /// <summary>
        /// Filled by AddEntry; a second entry for the same view model type replaces the first.
        /// </summary>
        public Dictionary<Type, Type> Views { get; } = new Dictionary<Type, Type>();
        public event EventHandler<OptionChangedEventArgs> OptionChanged = delegate { };
        public event EventHandler OptionsLoaded = delegate { };
        public void AddEntry(Type viewModelType, Type viewType) => Views[viewModelType] = viewType;
        /// <summary>
        /// Every option reads as Yes, whatever its id.
        /// </summary>
        public Enum GetOptionValue(OptionId optionId) => OptionYesNo.Yes;
        public void ShowOptionsDialog(OptionGroup optionGroup) { }

        /// <summary>
        /// Registers this host as the option manager and the proxy as the OEM resource controller.
        /// The view locator is not registered here; the access control module receives the host
        /// directly.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterInstance(this).As<IOptionManager>();
            builder.RegisterInstance((IOemResourceController)new OemResources().GetTransparentProxy());
        }
    }

    public class AccessControlClientTests
    {
        /// <summary>
        /// The static host and container are shared by every test in the class, so the view count
        /// and option checks see everything registered at build time.
        /// </summary>
        private static readonly ClientHost Host = new ClientHost();

        /// <summary>
        /// Builds the container once, before any test runs; the later ResolveDependency calls rely
        /// on it.
        /// </summary>
        static AccessControlClientTests()
        {
            // As the client does at start: the modules of the application and of the access control part.
            AutofacContainer.AddModules(Host, new AccessControlModule(Host));
            AutofacContainer.BuildContainer();
        }

        /// <summary>The test door plug-in's system as its event server hands it to the client.</summary>
        private static AccessControlSystemManager DoorSystem()
        {
            // Wraps the test door plug-in and fetches its configuration the way an event server
            // would.
            var plugin = new ACPluginWrapper(new TestDoorPlugin());
            ACSystemWrapper system = plugin.GenerateAccessControlSystem();
            system.Init(null);
            ACConfiguration fetched = null;
            // The handler is subscribed before the fetch starts. The fetched value is read as soon
            // as StartFetchConfiguration returns, so the configuration must have arrived by then.
            system.ConfigurationManager.FetchConfigurationStatusChanged += (sender, e) => fetched = e.ACConfiguration;
            system.ConfigurationManager.StartFetchConfiguration();
            var manager = new AccessControlSystemManager(Guid.NewGuid(), "Test doors", plugin.Id, new List<Property>()) { Enabled = true };
            manager.SetAcConfiguration(fetched);
            return manager;
        }

        /// <summary>The login info of a site whose event server (on a closed port) has the given system configured.</summary>
        private static AccessControlLoginInfo LoginInfo(ServerId site, AccessControlSystemData system)
        {
            var info = new AccessControlLoginInfo();
            // The site is added to both event server id lists, and the system is recorded as
            // configured on that site.
            info.EventServerIds.Add(site);
            info.EventServer33Ids.Add(site);
            info.ServerConfiguredAccessControlSystemsDictionary[site] = new List<AccessControlSystemData> { system };
            return info;
        }

        [Fact]
        public void TheLoggedInSystemMakesTheWorkspaceWhoseCardholderLinkFiltersItsEvents()
        {
            EnvironmentManager.Instance = new TestHostEnvironment();
            // The site logs on against a closed port, so nothing contacts a real event server; the
            // configuration comes from the info below.
            ServerId site = EventServerSiteConfiguration.LogOn(EventServerSiteConfiguration.ClosedPort());
            var doors = DoorSystem();
            var system = new AccessControlSystemData(doors.Id, doors.Name);
            var info = LoginInfo(site, system);
            // What the login step puts in the info once the event server answered.
            info.SerializedAccessControlSystemConfigurationsDictionary[system] = doors.SerializeAccessControlSystem();
            info.PersonalizedLoginUsernameDictionary[system.Id] = string.Empty;

            // As the login plug-in does once the login step completes (its definition then adds the
            // workspace, which WPF shows; the view models under it run here).
            AccessControlManagerCore.Instance.Initialize(info);
            try
            {
                Assert.Equal(new[] { doors.Id }, AccessControlManager.Instance.GetAccessControlSystemManagers(false).Select(s => s.Id));
                var workspace = new WorkspaceViewModel(new AccessControlWorkSpaceViewItemManager());
                // The units tab is at index 1 and lists the plug-in's two doors. They are sorted
                // here because their order is not asserted.
                var units = (UnitsTabViewModel)workspace.TabItems[1];
                Assert.Equal(new[] { "Back door", "Front door" }, units.Units.Select(u => u.OperationableInstanceName).OrderBy(n => n));

                // The cardholder link of an access control view item.
                workspace.SelectedTabItemIndex = 2;
                var filterManager = NotRecommendedIoCUtils.ResolveDependency<IAccessEventFilterManager>();
                ((IAccessEventFilterManagerInternal)filterManager).Register(workspace, false);
                // Setting the search filter on a registered workspace switches it to the events
                // tab (index 0) and puts the text in that tab's search box.
                filterManager.SetEventListSearchFilter("Ann");

                Assert.Equal(0, workspace.SelectedTabItemIndex);
                Assert.Equal("Ann", ((EventsTabViewModel)workspace.TabItems[0]).SearchText);
                ((IAccessEventFilterManagerInternal)filterManager).Unregister(workspace);
                workspace.Close();
            }
            finally
            {
                AccessControlManagerCore.Instance.Close();
            }
            Assert.Empty(AccessControlManager.Instance.GetAccessControlSystemManagers(true));
        }

        [Fact]
        public void ALoginWhoseEventServerDoesNotAnswerWaitsWithTheErrorUntilSkipped()
        {
            EnvironmentManager.Instance = new TestHostEnvironment();
            ServerId site = EventServerSiteConfiguration.LogOn(EventServerSiteConfiguration.ClosedPort());
            // The system has personalized login enabled, so the model lists it with a username
            // prefilled from the operator name.
            var info = LoginInfo(site, new AccessControlSystemData(Guid.NewGuid(), "Doors") { PersonalizedLoginEnabled = true });
            var model = new AccessControlLoginModel(info, "operator", false);
            int completed = 0;
            model.Complete += (sender, e) => completed++;

            Assert.False(model.AutoLogin);
            Assert.Equal("operator", model.Systems.Single().Username);
            // The login waits for the event server on the closed port and ends with an error
            // rather than an exception.
            model.LoginAsync().Wait();

            // A failed login does not raise Complete, and it stores no configuration in the info.
            Assert.Equal(0, completed);
            Assert.NotNull(model.Systems.Single().ErrorMessage);
            Assert.Empty(info.SerializedAccessControlSystemConfigurationsDictionary);
            // Skip raises Complete exactly once, even though the system never logged in.
            model.Skip();
            Assert.Equal(1, completed);
        }

        [Fact]
        public void TheAccessRequestOptionIsTheOneTheManagerReadsAndEachViewModelHasItsView()
        {
            // The access control part registers exactly one option group with exactly one item, an
            // enumerated option.
            var option = (IEnumOption)NotRecommendedIoCUtils.ResolveDependency<IEnumerable<IOptionGroup>>().Single().Items.Single();

            Assert.Equal((OptionId)137, option.Id);
            Assert.Equal(OptionYesNo.Yes, option.DefaultValue);
            // Both static accessors return the same object, so state set through the core is what
            // the manager exposes.
            Assert.Same(AccessControlManagerCore.Instance, AccessControlManager.Instance);
            // The count is the number of view model to view pairs that the access control module
            // adds through the host.
            Assert.Equal(4, Host.Views.Count);
        }

        [Fact]
        public void TheEventSearchTakesTheCardholderIdBeforeItsNameAndAnyOfTheDoorsUnits()
        {
            Guid front = Guid.NewGuid(), back = Guid.NewGuid();

            // Search groups are built once with a cardholder id and the two door units, and once
            // with only a name.
            SearchGroup byId = EventsTabViewModel.BuildSearchGroup("Ann", "42", new[] { front, back });
            SearchGroup byName = EventsTabViewModel.BuildSearchGroup("Ann", null, null);

            // With an id, the top group holds only a CardholderId element and leaves out the name.
            // It is joined by And to a nested group whose elements, one per unit id string, are
            // joined by Or.
            Assert.Equal(LogicalOperator.And, byId.GroupOperator);
            Assert.Equal("CardholderId", byId.SearchElements.Single().SearchTarget);
            Assert.Equal(new object[] { front.ToString(), back.ToString() }, byId.SearchGroups.Single().SearchElements.Select(e => e.SearchValue));
            Assert.Equal(LogicalOperator.Or, byId.SearchGroups.Single().GroupOperator);
            // With only a name, the group has a single Contains element and no nested group.
            Assert.Equal(SearchOperator.Contains, byName.SearchElements.Single().SearchOperator);
            Assert.Empty(byName.SearchGroups);
            // An empty name with no id and no units gives no search elements at all.
            Assert.Empty(EventsTabViewModel.BuildSearchGroup("", null, null).SearchElements);
        }
    }
}
