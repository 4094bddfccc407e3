using System;
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.HtmlViewItem;
using Xunit;

namespace VideoOS.Tests.HtmlViewItemPlugin
{
    /// <summary>The HTML page view item (118): a plug-in of the desktop client's plugin folder.</summary>
    public class HtmlViewItemPluginTests
    {
        /// <summary>The client loads its plug-ins once, at its start.</summary>
        private static readonly Lazy<ContentTypeBase> Html = new Lazy<ContentTypeBase>(LoadHtmlContentType);

        /// <summary>Loads the plug-in as the client does: its DLL with its plugin.def in a plug-in folder, through 038's loader.</summary>
        private static ContentTypeBase LoadHtmlContentType()
        {
            string folder = Path.Combine(Path.GetTempPath(), "HtmlViewItemPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string built = Path.GetDirectoryName(typeof(HtmlContentType).Assembly.Location);
            File.Copy(Path.Combine(built, "VideoOS.RemoteClient.Plugin.HtmlViewItem.dll"), Path.Combine(folder, "VideoOS.RemoteClient.Plugin.HtmlViewItem.dll"));
            File.WriteAllText(Path.Combine(folder, "plugin.def"), "<plugin><file name=\"VideoOS.RemoteClient.Plugin.HtmlViewItem.dll\"/><load env=\"SmartClient\"/></plugin>");
            bool checkPluginDefFile = PluginManager.CheckPluginDefFile;
            PluginManager.CheckPluginDefFile = true;
            PluginManager.LoadFromFolder(folder, "*.dll", typeof(IPlugin), true, false);
            PluginManager.CheckPluginDefFile = checkPluginDefFile;
            return PluginManager.GetPluginsOfType(typeof(ContentTypeBase)).Cast<ContentTypeBase>().Single(c => c is HtmlContentType);
        }

        [Fact]
        public void TheClientLoadsTheHtmlPageAsAContentTypeOfHtmlViewItemsThatIsExported()
        {
            ContentTypeBase contentType = Html.Value;

            Assert.Equal(new Guid("05332BA1-9F08-4fa8-A11B-7AD8AA6186BC"), contentType.Id);
            Assert.Equal(typeof(HtmlViewItem), contentType.ViewItemType);
            Assert.True(((IExporter)contentType).IncludeInExport);
        }

        [Fact]
        public void TheContentTypeMakesItsViewItemFromAStoredDefinitionAndShowsAnOlderWebPageWithTheStandardEngine()
        {
            ContentTypeBase contentType = Html.Value;
            var definition = new XmlDocument();
            definition.LoadXml(
                "<viewitem id=\"" + Guid.NewGuid() + "\" type=\"" + contentType.ViewItemType.AssemblyQualifiedName + "\" displayname=\"Status\">" +
                "<iteminfo url=\"http://localhost/status.html\" scaling=\"2\" addscript=\"false\" hidenavigationbar=\"false\" /><properties /></viewitem>");

            // As the client's configuration makes a view item of its stored type (ViewItemBase.GenerateViewItem).
            var viewItem = (HtmlViewItem)Activator.CreateInstance(contentType.ViewItemType, definition.DocumentElement);

            Assert.Equal("http://localhost/status.html", viewItem.Url);
            Assert.Equal(HtmlViewItem.ScalingType.XGA, (HtmlViewItem.ScalingType)viewItem.Scaling);
            Assert.False(viewItem.AddScript);
            // A stored web page without an engine of its own (an older definition) is upgraded to the standard engine.
            Assert.Equal(BrowserRenderingEngine.IEEdge, viewItem.RenderingEngine);
        }
    }
}
