/*
 * Checks the installer's graphics providers. The product provider gives four named pictures with a
 * caption, and the mobile provider gives exactly one picture. The co-brand provider reads
 * Graphics.resx beside its own assembly and picks entries by the PRODUCT-SKU global value, falling
 * back to the default entries. The "Installer wizard" collection keeps it from running in parallel
 * with tests that share installer globals.
 */
using System;
using System.IO;
using System.Linq;
using VideoOS.Installer.Common;
using Xunit;

namespace VideoOS.Tests.Installer
{
    [Collection("Installer wizard")]
    public class InstallerGraphicsPluginTests
    {
        [Fact]
        public void GraphicsPluginsGiveTheirPicturesWithCaptions()
        {
            var product = new VideoOS.Installer.GraphicsPlugin.GraphicsProvider().GetGraphics();
            Assert.Equal(new[] { "Info1", "Info2", "Info3", "Info4" }, product.Select(g => g.Name));
            Assert.Equal("Above the roofs of the town", product[0].Caption);
            // All product pictures are 264×160; the mobile picture checked below is 240×160.
            Assert.All(product, g => Assert.Equal(new System.Drawing.Size(264, 160), g.Image.Size));

            // Assert.Single fails unless exactly one graphic comes back, and returns it.
            var mobile = Assert.Single(new VideoOS.Mobile.InstallerGraphics.Graphics().GetGraphics());
            Assert.Equal("Info5", mobile.Name);
            Assert.Equal(new System.Drawing.Size(240, 160), mobile.Image.Size);
        }

        [Fact]
        public void CoBrandGraphicsComeFromTheFileBesideThePluginForTheProductsSkuOrTheDefault()
        {
            try
            {
                // The installer ships the file and its pictures beside the plug-in; the test runner
                // may run a shadow copy of the plug-in, so they go beside that copy too.
                var folder = Path.GetDirectoryName(typeof(VideoOS.Installer.CoGraphicsPlugin.GraphicsProvider).Assembly.Location);
                foreach (var file in new[] { "Graphics.resx", "CoGraphicsBlank.png" })
                {
                    var target = Path.Combine(folder, file);
                    // Copied only when absent, so a file already beside the assembly is left as it
                    // is.
                    if (!File.Exists(target))
                    {
                        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), target);
                    }
                }
                // The file has the default SKU's entries only, so another SKU gets those.
                foreach (var sku in new[] { string.Empty, "OTHER" })
                {
                    GlobalData.SetValue("PRODUCT-SKU", sku, "test");
                    var graphics = new VideoOS.Installer.CoGraphicsPlugin.GraphicsProvider().GetGraphics();
                    // Sorted, because the provider's order is not asserted; an empty SKU and
                    // "OTHER" both give Id1 to Id3.
                    Assert.Equal(new[] { "Id1", "Id2", "Id3" }, graphics.Select(g => g.Name).OrderBy(n => n));
                    Assert.All(graphics, g => Assert.Equal(new System.Drawing.Size(264, 160), g.Image.Size));
                }
            }
            finally
            {
                // Resets the SKU to empty, so later tests in the collection start from the
                // default.
                GlobalData.SetValue("PRODUCT-SKU", string.Empty, "test");
            }
        }
    }
}
