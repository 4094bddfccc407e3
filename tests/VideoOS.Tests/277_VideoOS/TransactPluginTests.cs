extern alias Transact2;
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Transact2::VideoOS.RemoteClient.Plugin.Transact;
using Transact2::VideoOS.RemoteClient.Plugin.Transact.Cache;
using Transact2::VideoOS.RemoteClient.Plugin.Transact.Communication.OfflineXML;
using Xunit;

namespace VideoOS.Tests.Transact2
{
    /// <summary>The newer Transact plug-in (277): the receipt view item of the desktop client's plugin folder.</summary>
    public class TransactPluginTests
    {
        [Fact]
        public void TheContentTypeMakesItsReceiptViewItemFromAStoredDefinition()
        {
            // Made as the client's loader (038) makes it, by its parameterless constructor: under Mono the loader cannot take
            // the assembly itself, as the three-pane view layout's base (240) makes a WPF bitmap in its type initializer.
            var contentType = new TransactContentType();
            Guid sourceId = Guid.NewGuid();
            var definition = new XmlDocument();
            definition.LoadXml(
                "<viewitem id=\"" + Guid.NewGuid() + "\" type=\"" + contentType.ViewItemType.AssemblyQualifiedName + "\" displayname=\"Transact ViewItem\">" +
                "<iteminfo source-name=\"Till 3\" source-id=\"" + sourceId + "\" line-width=\"420\" search-mode_simple=\"False\" font-size=\"9.5\" />" +
                "<properties /></viewitem>");

            // As the client's configuration makes a view item of its stored type (ViewItemBase.GenerateViewItem).
            var viewItem = (TransactViewItem)Activator.CreateInstance(contentType.ViewItemType, definition.DocumentElement);

            Assert.Equal(new Guid("1507A747-6D08-48a2-AE60-0BBC8E700CD0"), contentType.Id);
            Assert.Equal("Till 3", viewItem.SourceName);
            Assert.Equal(sourceId, viewItem.SourceId);
            Assert.Equal(420, viewItem.LineWidth);
            Assert.False(viewItem.SearchModeSimple);
            Assert.Equal(9.5f, viewItem.RecieptFont.Size);
        }

        [Fact]
        public void AnExportedReceiptFileIsReadAsTransactionsOfNumberedLines()
        {
            // The layout that an export writes (xpos.xml: a transaction's raw lines, each with its text and UTC time).
            string path = Path.Combine(Path.GetTempPath(), "xpos-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path,
                "<transactions>" +
                "<transaction><raw><line><text><![CDATA[COLA 1.50]]></text><time>2026/3/4 9:5:1:250</time></line>" +
                "<line><text><![CDATA[TOTAL 1.50]]></text><time>2026/3/4 9:5:2:000</time></line></raw></transaction>" +
                "<transaction><raw><line><text><![CDATA[VOID]]></text><time>2026/3/4 9:6:0:000</time></line></raw></transaction>" +
                "</transactions>");
            var file = new OfflineFile { Path = path, FirstLineId = 10, FirstTransactionId = 4 };
            try
            {
                var lines = file.Read();

                Assert.Equal(new[] { "COLA 1.50", "TOTAL 1.50", "VOID" }, lines.Select(l => l.Text));
                Assert.Equal(new[] { 1, 2, 1 }, lines.Select(l => l.LineNumber));
                Assert.Equal(new[] { 4, 4, 5 }, lines.Select(l => l.Parent.TransactionId));
                Assert.Equal(new DateTime(2026, 3, 4, 9, 5, 1, 250, DateTimeKind.Utc), lines[0].TimeStamp);
                Assert.Equal(DateTimeKind.Utc, lines[0].TimeStamp.Kind);
                Assert.Equal(12, file.LastLineId);
                Assert.Equal(5, file.LastTransactionId);
                Assert.Equal(new DateTime(2026, 3, 4, 9, 6, 0, DateTimeKind.Utc), file.LastLineTimestamp);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
