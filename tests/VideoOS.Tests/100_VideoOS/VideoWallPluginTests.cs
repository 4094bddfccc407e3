using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Plugin.VideoWall;
using Xunit;

namespace VideoOS.Tests.VideoWall
{
    /// <summary>The video wall view item (100): a plug-in of the desktop client's plugin folder.</summary>
    public class VideoWallPluginTests
    {
        /// <summary>The id that the video wall's content type shares with the server's smart push add-on.</summary>
        private static readonly Guid VideoWallContentTypeId = new Guid("5540029a-a075-46c5-a81c-48f1eee44ade");

        /// <summary>The client loads its plug-ins once, at its start.</summary>
        private static readonly Lazy<ContentTypeBase> VideoWall = new Lazy<ContentTypeBase>(LoadVideoWallContentType);

        /// <summary>Loads the plug-in as the client does: its DLL with its plugin.def in a plug-in folder, through 038's loader.</summary>
        private static ContentTypeBase LoadVideoWallContentType()
        {
            // The client is a WPF program, whose start registers the pack:// scheme of the plug-ins' icon URIs (WindowsBase).
            _ = System.IO.Packaging.PackUriHelper.UriSchemePack;
            string folder = Path.Combine(Path.GetTempPath(), "VideoWallPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(typeof(VideoWallContentType).Assembly.Location, Path.Combine(folder, "VideoOS.RemoteClient.Plugin.VideoWall.dll"));
            File.WriteAllText(Path.Combine(folder, "plugin.def"), "<plugin><file name=\"VideoOS.RemoteClient.Plugin.VideoWall.dll\"/><load env=\"SmartClient\"/></plugin>");
            bool checkPluginDefFile = PluginManager.CheckPluginDefFile;
            PluginManager.CheckPluginDefFile = true;
            PluginManager.LoadFromFolder(folder, "*.dll", typeof(IPlugin), true, false);
            PluginManager.CheckPluginDefFile = checkPluginDefFile;
            return PluginManager.GetPluginsOfType(typeof(ContentTypeBase)).Cast<ContentTypeBase>().Single(c => c is VideoWallContentType);
        }

        [Fact]
        public void TheClientLoadsTheVideoWallAsAContentTypeOfTheSmartPushAddOnsId()
        {
            ContentTypeBase contentType = VideoWall.Value;

            Assert.Equal(VideoWallContentTypeId, contentType.Id);
            Assert.Equal("VideoWallViewItem", contentType.ViewItemType.Name);
        }

        [Fact]
        public void TheContentTypesViewItemKeepsTheVideoWallThatItsStoredDefinitionSelects()
        {
            ContentTypeBase contentType = VideoWall.Value;
            Guid wall = Guid.NewGuid();
            var definition = new XmlDocument();
            definition.LoadXml(
                "<viewitem id=\"" + Guid.NewGuid() + "\" type=\"" + contentType.ViewItemType.AssemblyQualifiedName + "\" displayname=\"Wall\">" +
                "<iteminfo selectedvwguid=\"" + wall + "\" /><properties /></viewitem>");

            // As the client's configuration makes a view item of its stored type (ViewItemBase.GenerateViewItem).
            object viewItem = Activator.CreateInstance(contentType.ViewItemType, definition.DocumentElement);

            // Dragged to another view, the view item hands on its wall.
            var dragged = new XmlDocument();
            using (var stream = new MemoryStream())
            {
                var writer = new XmlTextWriter(stream, Encoding.UTF8);
                // (ViewItemBase.Serialize: 026 also compiles a ViewItemBase, so the test does not name the type.)
                contentType.ViewItemType.GetMethod("Serialize", new[] { typeof(XmlTextWriter), typeof(OfflineSerializationData) })
                    .Invoke(viewItem, new object[] { writer, new OfflineSerializationData { IsDragging = true } });
                writer.Flush();
                stream.Position = 0;
                dragged.Load(stream);
            }
            Assert.Equal(wall.ToString(), dragged.SelectSingleNode("/viewitem/iteminfo/@selectedvwguid")?.Value);
        }
    }
}
