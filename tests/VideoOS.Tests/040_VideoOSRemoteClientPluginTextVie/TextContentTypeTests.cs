using System;
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.TextViewItem;
using Xunit;

namespace VideoOS.Tests.TextViewItemPlugin
{
    /// <summary>The text view item (040): a content type of the desktop client's plugin folder.</summary>
    public class TextContentTypeTests
    {
        [Fact]
        public void TheContentTypeMakesItsTextViewItemFromAStoredDefinition()
        {
            // The client is a WPF program, whose start registers the pack:// scheme of the plug-ins' icon URIs (WindowsBase).
            _ = System.IO.Packaging.PackUriHelper.UriSchemePack;
            string folder = Path.Combine(Path.GetTempPath(), "TextViewItemPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(typeof(TextContentType).Assembly.Location, Path.Combine(folder, "VideoOS.RemoteClient.Plugin.TextViewItem.dll"));
            File.WriteAllText(Path.Combine(folder, "plugin.def"), "<plugin><file name=\"VideoOS.RemoteClient.Plugin.TextViewItem.dll\"/><load env=\"SmartClient\"/></plugin>");
            PluginManager.CheckPluginDefFile = true;
            PluginManager.LoadFromFolder(folder, "*.dll", typeof(IPlugin), true, false);
            ContentTypeBase contentType = PluginManager.GetPluginsOfType(typeof(IContentTypePlugin)).OfType<ContentTypeBase>().Single(c => c is TextContentType);

            const string document = "<FlowDocument TextAlignment=\"Center\" xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"><Paragraph>Gate 2 closed</Paragraph></FlowDocument>";
            var definition = new XmlDocument();
            definition.LoadXml(
                "<viewitem id=\"" + Guid.NewGuid() + "\" displayname=\"Note\" shortcut=\"\" type=\"" + contentType.ViewItemType.AssemblyQualifiedName + "\"><properties>" +
                "<property name=\"Document\" value=\"" + System.Security.SecurityElement.Escape(document) + "\" />" +
                // Stored where the decimal separator is a comma: read as 400.5 in any culture.
                "<property name=\"DocumentWidth\" value=\"400,5\" />" +
                "</properties></viewitem>");

            // As the client's configuration makes a view item of its stored type (ViewItemBase.GenerateViewItem).
            var viewItem = (TextViewItem)Activator.CreateInstance(contentType.ViewItemType, definition.DocumentElement);

            Assert.False(viewItem.IsNew);
            Assert.Equal(document, viewItem.DocumentXaml);
            Assert.Equal(400.5, viewItem.DocumentWidth);
        }
    }
}
