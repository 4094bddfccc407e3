/*
 * Tests the admin plug-in and its configuration item. The plug-in test copies the plug-in and
 * common assemblies into a new folder and loads them through the PluginManager. It then checks the
 * plug-in definition, its single item node and item manager, the detail tabs, and the edit cycle
 * from FillUserControl to ReleaseUserControl. The config tests turn a UFilterConfig into an Item's
 * properties and back and compare the two JSON serialisations. They also check the defaults for
 * missing keys and the exceptions for malformed values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UFilter.Admin;
using UFilterCommon;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Util;
using VideoOS.Tests.Platform;
using Xunit;

namespace VideoOS.Tests.UFilter
{
    /// <summary>
    /// Other tests in this collection also set the global EnvironmentManager.Instance, and xUnit
    /// runs a collection's tests one after another.
    /// </summary>
    [Collection("EnvironmentManager.Instance")]
    public class UFilterPluginTests
    {
        [Fact]
        public void PluginLoadsFromItsFolderAndOffersTheFilterConfigurationsWithTheirTabs()
        {
            EnvironmentManager.Instance = new TestHostEnvironment();
            // As the Management Client does: the plug-in's assemblies in a folder of their own.
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "UFilter");
            Directory.CreateDirectory(folder);
            foreach (var assembly in new[] { typeof(UFilterItemManager).Assembly, typeof(UFilterConfig).Assembly })
                File.Copy(assembly.Location, Path.Combine(folder, Path.GetFileName(assembly.Location)));

            // The folder is scanned, and the definition is then picked by its full type name, not
            // by a type reference.
            PluginManager.InitializeMore(folder);
            var plugin = EnvironmentManager.Instance.AllPluginDefinitions.Single(p => p.GetType().FullName == "UFilter.UFilterDefinition");
            plugin.Init();

            var node = plugin.ItemNodes.Single();
            Assert.Equal("U-Filter", plugin.Name);
            Assert.Equal("U-Filter configuration", node.Name);
            Assert.Equal(ItemsAllowed.Many, node.ItemsAllowed);
            // The node's item kind must lead back to this same plugin instance.
            Assert.Same(plugin, PluginManager.GetPluginDefinitionFromKind(node.ItemKind));
            ItemManager manager = node.ItemManager;
            Assert.Equal("UFilter.Admin.UFilterItemManager", manager.GetType().FullName);

            var tabs = manager.GenerateDetailUserControlList();
            // Exactly these two tabs, in this order, each of them with an image.
            Assert.Equal(new[] { "General", "ROI & Size" }, tabs.Select(t => t.TabDisplayName));
            Assert.All(tabs, t => Assert.NotNull(t.Image));

            // Filling shows the item; a user's edit reaches the client until the tabs are released.
            var config = new UFilterConfig { Name = "Parking lot" };
            // The item is built from the config, so GetItemName can only return "Parking lot" if
            // filling has read it.
            manager.FillUserControl(config.ToItem(new FQID { ObjectId = Guid.NewGuid(), Kind = node.ItemKind }));
            Assert.Equal("Parking lot", manager.GetItemName());
            var changes = 0;
            // Every user edit while the tabs are filled raises ConfigurationChangedByUser once.
            manager.ConfigurationChangedByUser += (sender, e) => changes++;
            manager.SetItemName("Gate");
            Assert.Equal(1, changes);
            // After release the name reads as empty and edits raise no event, so the count stays
            // at 1.
            manager.ReleaseUserControl();
            Assert.Equal("", manager.GetItemName());
            manager.SetItemName("Ignored");
            Assert.Equal(1, changes);
        }
    }

    public class UFilterConfigTests
    {
        [Fact]
        public void ItemPropertiesGiveBackEveryValueWithStreamsKeyedByCamera()
        {
            var camera = Guid.NewGuid();
            // Every field is set away from its default, so a property lost in the round trip shows
            // up in the JSON comparison; the two arrays hold 9 entries.
            var config = new UFilterConfig
            {
                Name = "Harbour",
                HostName = "http://127.0.0.1:5000",
                Sensitivities = Enumerable.Repeat(Sensitivity.VERY_HIGH, 9).ToArray(),
                ExcludeStoppedObjects = Enumerable.Range(0, 9).Select(i => i % 2 == 0).ToArray(),
                ForwardType = ForwardType.UNTIL_STOPPED,
                CooldownInSec = 5, OverloadCooldownInSec = 6, FrameRate = 7, TimeoutInSec = 8,
                OnceModeDurationInSec = 9, MinSize = 40, MaxSize = 400,
                StreamConfigurations =
                {
                    [camera] = new StreamConfiguration
                    {
                        ConfigData = new ConfigData { PositiveAreas = new[] { new Area { Points = new[] { new Point { X = 1, Y = 2 } } } } },
                        Size = new Size { Min = 0.5f }
                    }
                }
            };

            var item = config.ToItem(new FQID { ObjectId = Guid.NewGuid() });
            // ForwardType is stored as the number "1", and OnceModeDurationInSec under the key
            // "OnceModeDuration", so property keys and member names differ.
            Assert.Equal("1", item.Properties["ForwardType"]);
            Assert.Equal("9", item.Properties["OnceModeDuration"]);
            var back = UFilterConfig.FromItem(item);

            // Comparing the serialised JSON checks every serialised member in one assertion,
            // nested stream configurations included.
            Assert.Equal(JsonConvert.SerializeObject(config), JsonConvert.SerializeObject(back));
            Assert.Equal(2, back.StreamConfigurations[camera].ConfigData.PositiveAreas[0].Points[0].Y);
        }

        [Fact]
        public void MissingKeysKeepTheDefaultsAndMalformedValuesThrow()
        {
            // Only FrameRate is given, so every other member keeps the default the following
            // assertions list.
            var config = UFilterConfig.FromProperties(new Dictionary<string, string> { { "FrameRate", "3" } });
            Assert.Equal(3, config.FrameRate);
            Assert.Equal(ForwardType.ONCE, config.ForwardType);
            Assert.Equal(new[] { Sensitivity.MEDIUM, Sensitivity.OFF, Sensitivity.OFF, Sensitivity.MEDIUM, Sensitivity.MEDIUM,
                Sensitivity.OFF, Sensitivity.OFF, Sensitivity.OFF, Sensitivity.OFF }, config.Sensitivities);
            Assert.Equal(UFilterConfig.MinMinSize, config.MinSize);

            // A value that does not parse throws FormatException; it does not fall back to the
            // default.
            Assert.Throws<FormatException>(() => UFilterConfig.FromProperties(new Dictionary<string, string> { { "CooldownInSec", "soon" } }));
            // A stream configuration must hold both its areas and its size.
            Assert.Throws<JsonSerializationException>(() => UFilterConfig.FromProperties(new Dictionary<string, string>
                { { "StreamConfigurations", "{\"" + Guid.NewGuid() + "\":{\"config_data\":{}}}" } }));
        }
    }
}
