using System;
using System.IO;
using System.Linq;
using System.Xml;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.Matrix;
using VideoOS.Utilities.Security;
using Xunit;

namespace VideoOS.Tests.Matrix
{
    /// <summary>The matrix view item (137): a plug-in of the desktop client's plugin folder.</summary>
    public class MatrixPluginTests
    {
        /// <summary>The client loads its plug-ins once, at its start.</summary>
        private static readonly Lazy<ContentTypeBase> Matrix = new Lazy<ContentTypeBase>(LoadMatrixContentType);

        /// <summary>Loads the plug-in as the client does: its DLL with its plugin.def in a plug-in folder, through 038's loader.</summary>
        private static ContentTypeBase LoadMatrixContentType()
        {
            // The client is a WPF program, whose start registers the pack:// scheme of the plug-ins' icon URIs (WindowsBase).
            _ = System.IO.Packaging.PackUriHelper.UriSchemePack;
            string folder = Path.Combine(Path.GetTempPath(), "MatrixPlugin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string built = Path.GetDirectoryName(typeof(MatrixContentType).Assembly.Location);
            File.Copy(Path.Combine(built, "VideoOS.RemoteClient.Plugin.Matrix.dll"), Path.Combine(folder, "VideoOS.RemoteClient.Plugin.Matrix.dll"));
            File.WriteAllText(Path.Combine(folder, "plugin.def"), "<plugin><file name=\"VideoOS.RemoteClient.Plugin.Matrix.dll\"/><load env=\"SmartClient\"/></plugin>");
            bool checkPluginDefFile = PluginManager.CheckPluginDefFile;
            PluginManager.CheckPluginDefFile = true;
            PluginManager.LoadFromFolder(folder, "*.dll", typeof(IPlugin), true, false);
            PluginManager.CheckPluginDefFile = checkPluginDefFile;
            return PluginManager.GetPluginsOfType(typeof(ContentTypeBase)).Cast<ContentTypeBase>().Single(c => c is MatrixContentType);
        }

        [Fact]
        public void TheClientLoadsTheMatrixAsAContentTypeOfMatrixViewItems()
        {
            ContentTypeBase contentType = Matrix.Value;

            Assert.Equal(new Guid("7EE8D465-62C6-4839-ABD8-42A67EB53489"), contentType.Id);
            Assert.Equal(typeof(MatrixViewItem), contentType.ViewItemType);
        }

        [Fact]
        public void TheContentTypeMakesItsViewItemFromAStoredDefinitionWithItsMatrixWindowAndConnection()
        {
            ContentTypeBase contentType = Matrix.Value;
            var definition = new XmlDocument();
            definition.LoadXml(
                "<viewitem type=\"" + contentType.ViewItemType.AssemblyQualifiedName + "\" displayname=\"Matrix\">" +
                "<iteminfo matrixwindow=\"1\" allviews=\"True\" matrixport=\"12346\" matrixpassword=\"secret\" maintainimageaspectratio=\"True\" " +
                "usedefaultdisplaysettings=\"True\" showtitlebar=\"True\" usingproperties=\"True\" /><properties /></viewitem>");

            // As the client's configuration makes a view item of its stored type (ViewItemBase.GenerateViewItem).
            var viewItem = (MatrixViewItem)Activator.CreateInstance(contentType.ViewItemType, definition.DocumentElement);

            // Window 1 holds the matrix port and password that the view listens with.
            Assert.Equal(1, viewItem.MatrixWindow);
            Assert.Equal(12346, viewItem.MatrixPort);
            Assert.Equal("secret", viewItem.MatrixPassword.DecryptSecureString());
            Assert.True(viewItem.AllViewsRollThrough);
            Assert.Equal(Guid.Empty, viewItem.CameraId);
        }
    }
}
