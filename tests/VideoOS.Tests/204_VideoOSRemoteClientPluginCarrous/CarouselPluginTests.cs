using System;
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.Carrousel;
using Xunit;

namespace VideoOS.Tests.Carrousel
{
    /// <summary>The carousel view item (204): a plug-in of the desktop client's plugin folder.</summary>
    public class CarouselPluginTests
    {
        /// <summary>The client loads its plug-ins once, at its start.</summary>
        private static readonly Lazy<ContentTypeBase> Carousel = new Lazy<ContentTypeBase>(LoadCarouselContentType);

        /// <summary>Loads the plug-in as the client does: its DLL with its plugin.def in a plug-in folder, through 038's loader.</summary>
        private static ContentTypeBase LoadCarouselContentType()
        {
            // The client is a WPF program, whose start registers the pack:// scheme of the plug-ins' icon URIs (WindowsBase).
            _ = System.IO.Packaging.PackUriHelper.UriSchemePack;
            string folder = Path.Combine(Path.GetTempPath(), "CarouselPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(typeof(CarouselContentType).Assembly.Location, Path.Combine(folder, "VideoOS.RemoteClient.Plugin.Carrousel.dll"));
            File.WriteAllText(Path.Combine(folder, "plugin.def"), "<plugin><file name=\"VideoOS.RemoteClient.Plugin.Carrousel.dll\"/><load env=\"SmartClient\"/></plugin>");
            bool checkPluginDefFile = PluginManager.CheckPluginDefFile;
            PluginManager.CheckPluginDefFile = true;
            PluginManager.LoadFromFolder(folder, "*.dll", typeof(IPlugin), true, false);
            PluginManager.CheckPluginDefFile = checkPluginDefFile;
            return PluginManager.GetPluginsOfType(typeof(ContentTypeBase)).Cast<ContentTypeBase>().Single(c => c is CarouselContentType);
        }

        [Fact]
        public void TheClientLoadsTheCarouselAsAContentTypeOfTheIdThatItsSearchAndViewsName()
        {
            ContentTypeBase contentType = Carousel.Value;

            Assert.Equal(KnownContentTypes.Caroussel, contentType.Id);
            Assert.Equal(typeof(CarrouselViewItem), contentType.ViewItemType);
        }

        [Fact]
        public void TheContentTypeMakesItsViewItemFromAStoredDefinitionWithItsCamerasAndTimes()
        {
            ContentTypeBase contentType = Carousel.Value;
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            var definition = new XmlDocument();
            definition.LoadXml(
                "<viewitem type=\"" + contentType.ViewItemType.AssemblyQualifiedName + "\" displayname=\"Entrances\">" +
                "<iteminfo interval=\"7\" usingproperties=\"false\" maintainimageaspectratio=\"True\" usedefaultdisplaysettings=\"True\" showtitlebar=\"True\">" +
                "<carousel-item><device-id>" + first + "</device-id><show-time>3</show-time></carousel-item>" +
                "<carousel-item><device-id>" + second + "</device-id><show-time></show-time></carousel-item>" +
                "</iteminfo><properties /></viewitem>");

            // As the client's configuration makes a view item of its stored type (ViewItemBase.GenerateViewItem).
            var viewItem = (CarrouselViewItem)Activator.CreateInstance(contentType.ViewItemType, definition.DocumentElement);

            Assert.False(viewItem.IsNew);
            Assert.Equal(7, viewItem.DefaultTime);
            Assert.Equal(new[] { first.ToString(), second.ToString() }, viewItem.Items.Select(i => i.Camera.CameraId));
            Assert.Equal(new int?[] { 3, null }, viewItem.Items.Select(i => i.ShowTime));
        }
    }
}
