/*
 * Tests the processing server's Management Client plug-in. The loader finds the plug-in by its id,
 * and its single camera tab shows the topic subscriptions stored for that camera. Another test
 * shows that subscriptions are unique per camera id, compared case-insensitively, and stream, and
 * that removing one keeps it but switches it off. A third test shows that the tree's checkbox
 * controller checks or unchecks whole subtrees and checks a parent only when all its children are
 * checked. Site replaces both global singletons before each subscription test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;
using VideoOS.ProcessingServer.Plugin.Admin;
using VideoOS.ProcessingServer.Plugin.Admin.UI;
using VideoOS.ProcessingServer.Plugin.Admin.UI.TreeView;
using VideoOS.Tests.GenericEvents;
using Xunit;

namespace VideoOS.Tests.ProcessingServer
{
    /// <summary>
    /// Shares the collection with PluginLoadingTests, since both replace the static
    /// EnvironmentManager.Instance.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class ProcessingServerPluginTests
    {
        private const string TopicKey = "bridge-1/people-counter/count/Metadata/json";

        /// <summary>
        /// Each call gives a new object id on the StoredSiteConfiguration.Site server.
        /// </summary>
        private static Item Camera(StoredSiteConfiguration site) =>
            new Item(new FQID(StoredSiteConfiguration.Site, Guid.Empty, Guid.NewGuid(), FolderType.No, Kind.Camera), "Entrance camera");

        private static StoredSiteConfiguration Site()
        {
            var site = new StoredSiteConfiguration();
            // Both the host and the configuration are global instances, and they are replaced
            // before any plug-in or subscription code runs.
            EnvironmentManager.Instance = new RecordingServiceHost();
            VideoOS.Platform.Configuration.Instance = site;
            return site;
        }

        [Fact]
        public void TheLoaderFindsThePluginWhoseTabShowsEachCameraItsStoredTopicSubscriptions()
        {
            StoredSiteConfiguration site = Site();
            Item camera = Camera(site);
            var stored = new TopicSubscriptions();
            // Stored before the plug-in starts; the tab's control later finds this entry for the
            // camera.
            stored.AddTopicSubscription(TopicKey, new TopicSubscription(camera.FQID.ObjectId.ToString(), camera.Name, "Video stream 1", true, null));

            // As the Management Client does: find the plug-ins, initialise them and open their tabs for the selected camera.
            PluginManager.Initialize(false);
            PluginDefinition plugin = PluginManager.GetPluginDefinition(ProcessingServerDefinition.s_processingServerPluginId);
            plugin.Init();
            // Close runs even when an assertion fails, so the plug-in is not left initialised for
            // the next test.
            try
            {
                TabPlugin tab = plugin.TabPlugins.Single();
                Assert.Equal(Kind.Camera, tab.AssociatedKind);
                Assert.True(tab.IsVisible(camera));
                var control = (ProcessingServerTabUserControl)tab.GenerateUserControl(camera);
                control.Init();

                Assert.Equal(1, control.TopicSubscriptions.CountTopicSubscriptions(TopicKey));
                Assert.Equal("Video stream 1", control.TopicSubscriptions.QueryTopicSubscription(TopicKey, camera.FQID.ObjectId.ToString(), "Video stream 1").streamName);
            }
            finally
            {
                plugin.Close();
            }
        }

        [Fact]
        public void ASubscriptionIsKeptOncePerCameraAndStreamAndRemovingItSwitchesItOff()
        {
            Site();
            var subscriptions = new TopicSubscriptions();
            subscriptions.AddTopicSubscription(TopicKey, new TopicSubscription("CAM-A", "A", "stream 1", true, null));
            // Differs from the previous entry only in the case of the camera id and in the last
            // argument, so it counts as the same subscription.
            subscriptions.AddTopicSubscription(TopicKey, new TopicSubscription("cam-a", "A", "stream 1", true, "hw"));
            subscriptions.AddTopicSubscription(TopicKey, new TopicSubscription("cam-a", "A", "stream 2", true, null));
            // Two entries: "stream 1" for the camera once, and "stream 2".
            Assert.Equal(2, subscriptions.CountTopicSubscriptions(TopicKey));

            // Removed with yet another casing of the camera id.
            subscriptions.RemoveTopicSubscription(TopicKey, "Cam-A", "stream 1");
            var reloaded = new TopicSubscriptions();
            // A new instance loaded from storage shows that the add and remove calls were
            // persisted.
            reloaded.Load();
            Assert.Equal(new[] { "stream 2" }, reloaded.QueryTopicSubscriptions(TopicKey).Select(s => s.streamName));
            // The removed entry is still found by the single query, but with enabled false; the
            // list query leaves it out.
            Assert.False(reloaded.QueryTopicSubscription(TopicKey, "CAM-A", "stream 1").enabled);
        }

        [Fact]
        public void CheckingANodeChecksItsSubtreeAndAParentIsCheckedOnlyWhenAllItsChildrenAre()
        {
            // The tree is root, then app, then the two leaves first and second.
            var root = new TreeNodeAdv(null);
            TreeNodeAdv app = root.Add(new TreeNodeAdv(null));
            TreeNodeAdv first = app.Add(new TreeNodeAdv(null));
            TreeNodeAdv second = app.Add(new TreeNodeAdv(null));
            var checkBox = new NodeCheckBox();
            var controller = new CheckboxController();

            // Checking app checks both leaves, and also root, whose only child is now checked.
            controller.HandleCheckBoxChanged(checkBox, app);
            Assert.All(new[] { app, first, second, root }, node => Assert.True((bool)checkBox.GetValue(node)));

            // The same call on a checked node unchecks it. Its parent and the root then lose their
            // check, while its sibling keeps its own.
            controller.HandleCheckBoxChanged(checkBox, first);
            Assert.False((bool)checkBox.GetValue(first));
            Assert.True((bool)checkBox.GetValue(second));
            Assert.False((bool)checkBox.GetValue(app));
            Assert.False((bool)checkBox.GetValue(root));

            // Checking first again makes all of app's children checked, which checks app and then
            // root.
            controller.HandleCheckBoxChanged(checkBox, first);
            Assert.True((bool)checkBox.GetValue(root));
        }
    }
}
