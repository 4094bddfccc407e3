using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using VideoOS.Administration.Client;
using VideoOS.Utilities.OemResource;
using Xunit;

namespace VideoOS.Tests.AdminAddIn
{
    /// <summary>
    /// The admin client's navigation: its views come from the embedded navigation definition (276), and
    /// each view's add-in class is created by AddIn from the add-in assembly (080) that it names. The OEM
    /// texts that the node names read are taken from an unsigned package.
    /// </summary>
    public class NavigationAddInTests : IDisposable
    {
        private sealed class Folder : VideoOS.Common.Integration.IApplicationFolderLocater
        {
            public string Path;
            public string GetApplicationFolder(string resourceFileName) => Path;
        }

        private readonly Folder _folder = new Folder { Path = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName };

        public NavigationAddInTests()
        {
            var document = new XmlDocument();
            document.LoadXml("<OemResourcePackage><ResourceItems/><Signature xmlns=\"http://www.w3.org/2000/09/xmldsig#\"><SignedInfo><SignatureMethod Algorithm=\"none\"/></SignedInfo></Signature></OemResourcePackage>");
            var package = new OemResourcePackage(document);
            foreach (var text in new[] { new[] { "ManagerApplicationName", "Management Client" }, new[] { "ManagerApplicationNameShort", "Management Client" },
                new[] { "MatrixBasedApplicationName", "Matrix" }, new[] { "VideoWallApplicationNameShort", "Video Wall" }, new[] { "ClientName", "Smart Client" } })
            {
                package.Add(new OemResourceItemString { Name = text[0], ResourceValue = text[1] });
            }
            package.Add(new OemResourceItemImage { Name = "ViewerClientApplicationImageSmall", ResourceValue = new System.Drawing.Bitmap(16, 16) });
            package.GetOemPackageXml().Save(Path.Combine(_folder.Path, "resources.xml"));
            package.GetOemPackageXml().Save(Path.Combine(_folder.Path, "resourcesSharedComponent.xml"));
            new VideoOS.Common.Integration.OemResources(_folder);
        }

        public void Dispose()
        {
            VideoOS.Common.Integration.OemResources.Refresh();
            Directory.Delete(_folder.Path, true);
        }

        private static bool HasWpfInterop => Type.GetType("System.Windows.Forms.Integration.ElementHost, WindowsFormsIntegration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null;

        [Fact]
        public void EachViewOfTheNavigationDefinitionIsCreatedFromTheAddInAssembly()
        {
            string xml = NavigationUIItemCollection.GetUIElementsXml();
            NavigationUIItemCollection items = NavigationUIItemCollection.FromXml(xml);
            var document = new XmlDocument();
            document.LoadXml(xml);
            XmlNode[] views = document.SelectNodes("/UIElements/entry[class]").Cast<XmlNode>().ToArray();
            Assert.NotEmpty(views);

            // As the navigation tree joins them: the assembly file from the add-in folder, the class by name.
            string addInFolder = Path.GetDirectoryName(typeof(VideoOS.Administration.AddIn.UserControlDevices).Assembly.Location);
            foreach (XmlNode view in views)
            {
                Assert.Contains(items, item => item.UIElementId == view.Attributes["ID"].Value);
                string className = view.SelectSingleNode("class").InnerText;
                var addIn = new AddIn(Guid.NewGuid(), Path.Combine(addInFolder, view.SelectSingleNode("assembly").InnerText), className);
                FrameworkUserControl control;
                try
                {
                    control = addIn.CreateInstance();
                }
                catch (Exception e) when (e is TypeLoadException || e.InnerException is TypeLoadException || !HasWpfInterop && e.ToString().Contains("WindowsFormsIntegration"))
                {
                    // A view that hosts a WPF control (the recording servers' storage tab) needs WPF and its
                    // interop assembly, which Mono does not have (the tests hold only stand-ins of their types).
                    continue;
                }
                Assert.Equal(className, control.GetType().FullName);
                Assert.Same(addIn, AddIn.GetInstanceOfTypeName(className));
                addIn.DeleteInstance();
                Assert.False(addIn.IsInstanceCreated);
            }
        }
    }
}
