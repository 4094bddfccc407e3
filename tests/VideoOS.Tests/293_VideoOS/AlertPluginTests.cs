using System;
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.Common.AlertAPI;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.Alert;
using VideoOS.RemoteClient.Plugin.Transact.Base;
using Xunit;

namespace VideoOS.Tests.AlertPlugin
{
    /// <summary>The alert plug-in (293): the alert list and alert image view items of the desktop client's plugin folder.</summary>
    public class AlertPluginTests
    {
        [Fact]
        public void TheClientLoadsTheAlertPluginFromItsFolderAndListsItsViewItems()
        {
            // As the client loads its plug-ins: the DLL with its plugin.def in a plug-in folder, through 038's loader.
            string folder = Path.Combine(Path.GetTempPath(), "AlertPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(typeof(AlertContentType).Assembly.Location, Path.Combine(folder, "VideoOS.RemoteClient.Plugin.Alert.dll"));
            File.WriteAllText(Path.Combine(folder, "plugin.def"), "<plugin><file name=\"VideoOS.RemoteClient.Plugin.Alert.dll\"/><load env=\"SmartClient\"/></plugin>");
            PluginManager.CheckPluginDefFile = true;
            PluginManager.LoadFromFolder(folder, "*.dll", typeof(IPlugin), true, false);

            // The alert plug-in registers under its own name, where the alert view items find its configuration.
            IExtensionPlugin plugin = PluginManager.GetPluginsOfType(typeof(IExtensionPlugin)).Cast<IExtensionPlugin>().Single(p => p is RemoteClient.Plugin.Alert.AlertPlugin);
            Assert.Same(plugin, TransactPluginBase.GetInstance("AlertPlugin"));

            // The content types that the client's setup offers (WorkSpaceControllerSetup lists IContentTypePlugin).
            ContentTypeBase[] contentTypes = PluginManager.GetPluginsOfType(typeof(IContentTypePlugin)).OfType<ContentTypeBase>().ToArray();
            ContentTypeBase alertList = contentTypes.Single(c => c is AlertContentType);
            Assert.Contains(contentTypes, c => c is AlertImageContentType);
            Assert.Equal("Alert List", alertList.TreeNodeText);
            Assert.NotNull(alertList.TreeNodeImage);
            Assert.IsType<TransactViewItem>(alertList.GenerateViewItem());
        }

        [Fact]
        public void AnAlertImageViewItemTakesItsImageOffsetFromTheStoredView()
        {
            var definition = new XmlDocument();
            definition.LoadXml("<viewitem id=\"" + Guid.NewGuid() + "\" displayname=\"Alert image\" shortcut=\"\" type=\"" + typeof(AlertImageViewItem).AssemblyQualifiedName + "\">" +
                "<AlertImageItemInfo imageOffset=\"-500\" /></viewitem>");

            // As the client's configuration makes a view item of its content type's stored type.
            var viewItem = (AlertImageViewItem)Activator.CreateInstance(new AlertImageContentType().ViewItemType, definition.DocumentElement);

            // The image shown for an alert is the one half a second before it.
            Assert.Equal(-500, viewItem.ImageOffset);
        }

        [Fact]
        public void TheAlertListReadsAnAlertAsTheServerStoresIt()
        {
            // The alert document of a receipt line (the paths the alert list's columns filter and sort by).
            const string xml = "<Alert xmlns=\"http://tempuri.org/Alert.xsd\" TimeStamp=\"2026-12-14T10:00:00Z\" Name=\"Loitering\" Type=\"3\">" +
                "<Source><Server Name=\"Store 1\" /><Device Name=\"Entrance\" GUID=\"7c0b0e4e-2a0f-4a57-9a53-3f1f3b1d1a10\"><Location Name=\"Lobby\" /></Device></Source>" +
                "<Rule Name=\"Door zone\" Type=\"Area\"><Polygon><Point X=\"10\" Y=\"20\" /><Point X=\"30\" Y=\"40\" /></Polygon></Rule>" +
                "<Object Name=\"Person\" Type=\"Human\" Confidence=\"0.8\" /><Vendor Name=\"Analytics\" /><Description>At the door for 2 minutes</Description></Alert>";

            var alert = new AlertSerializer().Deserialize(xml);

            Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 0), alert.TimeStamp.ToUniversalTime());
            Assert.Equal("Loitering", alert.Name);
            Assert.True(alert.TypeSpecified);
            Assert.Equal(3u, alert.Type);
            Assert.Equal("Entrance", alert.Source.Device.Name);
            Assert.Equal("Lobby", alert.Source.Device.Location.Name);
            Assert.Equal(30, alert.Rule.Polygon.Point[1].X);
            Assert.Equal(0.8, alert.Object[0].Confidence);
            Assert.True(alert.Object[0].ConfidenceSpecified);
            Assert.Equal("At the door for 2 minutes", alert.Description);
        }
    }
}
