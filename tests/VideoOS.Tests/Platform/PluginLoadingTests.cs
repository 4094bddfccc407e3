/*
 * Checks that the plug-in manager finds a plug-in class defined in the test assembly itself. Once
 * the test calls Init, the manager can map the plug-in's item kind back to the plug-in and to its
 * item node. A minimal host replaces the global EnvironmentManager.Instance first, because the
 * plug-in list is read from it. That host logs into a list and throws on any messaging call. A
 * second Initialize checks that the plug-in is not added twice.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using Xunit;

namespace VideoOS.Tests.Platform
{
    /// <summary>A plug-in as a plug-in assembly holds it; the host finds it by its base class.</summary>
    internal class TestPluginDefinition : PluginDefinition
    {
        /// <summary>
        /// Returned by Id, so this is the identity the manager knows the plug-in by.
        /// </summary>
        internal static readonly Guid PluginId = new Guid("0A5C2F31-6B7E-4D5A-9C1E-3F2B8A7D6E01");
        /// <summary>
        /// The item kind of the one item node, which the test uses to look the plug-in and node up
        /// again.
        /// </summary>
        internal static readonly Guid DoorKind = new Guid("0A5C2F31-6B7E-4D5A-9C1E-3F2B8A7D6E02");

        /// <summary>
        /// Null until Init and set back to null by Close, so ItemNodes is null outside that span.
        /// </summary>
        private List<ItemNode> _itemNodes;

        public override Guid Id => PluginId;

        public override string Name => "Test plug-in";

        public override void Init()
        {
            // One node, named "Door", of kind DoorKind; the test later expects GetItemNode to
            // return this name.
            _itemNodes = new List<ItemNode>
            {
                new ItemNode(DoorKind, Guid.Empty, "Door", null, "Doors", null, ItemsAllowed.Many, Category.VideoIn, true)
            };
        }

        public override void Close()
        {
            _itemNodes = null;
        }

        public override List<ItemNode> ItemNodes => _itemNodes;
    }

    /// <summary>The smallest host: it logs to a list and routes no messages.</summary>
    internal class TestHostEnvironment : EnvironmentManager
    {
        /// <summary>
        /// Every log and exception call lands here as "where: text", so a test can inspect what the
        /// platform reported.
        /// </summary>
        public List<string> LogLines { get; } = new List<string>();

        public override EnvironmentType EnvironmentType => EnvironmentType.Standalone;
        public override bool ApplicationLoggedOn => true;
        public override List<string> MessageIdList => new List<string>();
        public override bool TraceFunctionCalls { get; set; }
        public override void Log(string nameOfClass, bool error, string where, string text, object[] args) => LogLines.Add(where + ": " + text);
        public override void ExceptionHandler(string where, Exception exception) => LogLines.Add(where + ": " + exception);
        public override void ExceptionHandler(string nameOfClass, string where, Exception exception) => LogLines.Add(where + ": " + exception);
        public override void ExceptionDialog(string where, Exception exception) => LogLines.Add(where + ": " + exception);
        public override void ExceptionDialog(string nameOfClass, string where, Exception exception) => LogLines.Add(where + ": " + exception);
        /// <summary>
        /// The messaging members all throw NotSupportedException, so any code path that tries to
        /// route messages fails at once instead of silently doing nothing.
        /// </summary>
        public override object RegisterReceiver(MessageReceiver messageReceiver, MessageFilter messageFilter) => throw new NotSupportedException();
        public override void UnRegisterReceiver(object registeredReceiver) => throw new NotSupportedException();
        public override Collection<object> SendMessage(Message message, FQID destination, FQID sender) => throw new NotSupportedException();
        public override void PostMessage(Message message, FQID destination, FQID sender) => throw new NotSupportedException();
    }

    /// <summary>
    /// Both this class and ProcessingServerPluginTests replace the static
    /// EnvironmentManager.Instance, so they share one xUnit collection and never run in parallel.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class PluginLoadingTests
    {
        [Fact]
        public void PluginInTestAssemblyIsFoundInitialisedAndItsItemKindsListed()
        {
            // Set before PluginManager.Initialize, which reads the plug-in list through this
            // instance.
            EnvironmentManager.Instance = new TestHostEnvironment();

            // As a host does: find the plug-ins, then call Init on each of them.
            PluginManager.Initialize(false);
            // Single throws if discovery found the plug-in zero times or more than once.
            TestPluginDefinition plugin = EnvironmentManager.Instance.AllPluginDefinitions.OfType<TestPluginDefinition>().Single();
            // Init is needed before the kind lookups, because ItemNodes is null until then.
            plugin.Init();

            // Other discovered plug-ins may not be initialised, hence the null check on ItemNodes.
            Assert.Contains(EnvironmentManager.Instance.AllPluginDefinitions,
                p => p.ItemNodes != null && p.ItemNodes.Any(n => n.ItemKind == TestPluginDefinition.DoorKind));
            Assert.Same(plugin, PluginManager.GetPluginDefinitionFromKind(TestPluginDefinition.DoorKind));
            Assert.Equal("Door", PluginManager.GetItemNode(TestPluginDefinition.DoorKind).Name);

            // Found once only, however often the host looks.
            PluginManager.Initialize(false);
            // After a repeated Initialize there must still be exactly one TestPluginDefinition in
            // the list.
            Assert.Single(EnvironmentManager.Instance.AllPluginDefinitions.OfType<TestPluginDefinition>());
        }
    }
}
