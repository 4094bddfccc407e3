using System;
using System.IO;
using System.Linq;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using VideoOS.CustomDevelopment.AlarmMatrix.Common.Client;
using VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.Tests.AlarmPlugins;
using Xunit;

namespace VideoOS.Tests.AlarmMatrix
{
    [Collection("EnvironmentManager.Instance")]
    public class AlarmMatrixPluginTests
    {
        [Fact]
        public void TheDesktopClientLoadsTheAlarmMatrixWhichOffersNoViewItemWithoutItsSiteLicence()
        {
            EnvironmentManager.Instance = new DesktopClientHost();
            string folder = Path.Combine(Path.GetTempPath(), "AlarmMatrixPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.dll"), Path.Combine(folder, "VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.dll"));

            // As the desktop client loads its platform plug-in folder, then Inits each definition.
            PluginManager.InitializeMore(folder);
            PluginDefinition matrix = PluginManager.GetPluginDefinitions().Cast<PluginDefinition>()
                .Last(p => p.GetType().FullName == "VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.AlarmMatrixDefinition");
            matrix.Init();

            Assert.Equal(Constants.AlarmMatrixPluginId, matrix.Id);
            // It asks for its site licence; the host has activated none, so neither the view item nor its options are offered.
            Assert.True(Assert.Single(matrix.PluginLicenseRequest).IsSiteLicense);
            Assert.Null(matrix.ViewItemPlugins);
            Assert.Null(matrix.OptionsDialogPlugins);
            PluginManager.UnloadPluginDefinition(matrix);
        }

        [Fact]
        public void TheAlarmMatrixViewItemTakesItsLayoutFromTheViewItemDefinition()
        {
            EnvironmentManager.Instance = new DesktopClientHost();
            // Behind the licence: the definition's own view item plugin over the options' settings.
            var plugin = new AlarmMatrixViewItemPlugin(new AlarmMatrixOptionsDialogPlugin().SettingObject);
            var manager = Assert.IsType<AlarmMatrixViewItemManagerWinForm>(plugin.GenerateViewItemManager());

            // The view item's properties, handed over as the client's platform view item does: playback on top, live on
            // the bottom, a list 120 high, the latest alarm only, the second close action.
            manager.SetProperty(Constants.PropertyViewItemOrientation, "3");
            manager.SetProperty(Constants.PropertyAlarmListHeight, "120");
            manager.SetProperty(Constants.PropertyToggleAlarms, "False");
            manager.SetProperty(Constants.PropertyCloseAlarmActionIndex, "1");
            manager.PropertiesLoaded();

            Assert.Equal(AlarmMatrixItemOrientation.LiveOnBottom, manager.ViewItemOrientation);
            Assert.Equal(120, manager.AlarmListHeight);
            Assert.False(manager.ToggleAlarms);
            Assert.Equal(1, manager.CloseAlarmActionIndex);
            // Unset properties keep their defaults: the splitter in the middle.
            Assert.Equal(50, manager.SplitterPosition);
        }
    }
}
