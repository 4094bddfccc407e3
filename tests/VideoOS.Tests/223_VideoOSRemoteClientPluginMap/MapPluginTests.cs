using System;
using System.Reflection;
using System.Xml;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.Map;
using Xunit;

namespace VideoOS.Tests.RemoteClientPluginMap
{
    /// <summary>The map view item (223): a content type of the desktop client's plugin folder.</summary>
    public class MapPluginTests
    {
        private static object Setting(object viewItem, string name)
        {
            return viewItem.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewItem);
        }

        [Theory]
        [InlineData(" showStatusDetails=\"False\"")]
        [InlineData("")] // a view stored before the setting existed
        public void AMapViewItemOfAStoredViewShowsTheMapAndSettingsThatTheViewHolds(string showStatusDetails)
        {
            // The plug-in loader creates the content type through its parameterless constructor (under Mono the loader
            // itself cannot list the types of an assembly whose public classes derive from WPF's, nor can the view item
            // be saved again: its map control is a WPF control).
            ContentTypeBase contentType = (ContentTypeBase)Activator.CreateInstance(typeof(MapContentType));
            Assert.IsAssignableFrom<IPlugin>(contentType);
            Guid map = Guid.NewGuid();
            var definition = new XmlDocument();
            definition.LoadXml(
                "<viewitem id=\"" + Guid.NewGuid() + "\" type=\"" + contentType.ViewItemType.AssemblyQualifiedName + "\" displayname=\"Site plan\">" +
                "<iteminfo mapguid=\"" + map + "\" isInitialized=\"True\" iconSize=\"2\" isShowName=\"False\" isZoomAllowed=\"True\" " +
                "isAutoMaximize=\"True\" timeoutSeconds=\"45\" showPreview=\"True\" showStatus=\"True\"" + showStatusDetails + " />" +
                "<properties /></viewitem>");

            // As the client's configuration makes a view item of its stored type (ViewItemBase.GenerateViewItem).
            object viewItem = Activator.CreateInstance(contentType.ViewItemType, definition.DocumentElement);

            Assert.Equal(map, Setting(viewItem, "MapGuid"));
            Assert.Equal(45, Setting(viewItem, "TimeoutSeconds"));
            Assert.Equal(false, Setting(viewItem, "ShowName"));
            Assert.Equal(true, Setting(viewItem, "AutoMaximizeMap"));
        }
    }
}
