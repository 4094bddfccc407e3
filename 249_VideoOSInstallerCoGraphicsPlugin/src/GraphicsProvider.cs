/*
 * Builds the list of graphics for the installer UI by reading a culture-specific Graphics resource
 * file chosen from the culture last reported by CultureManager. An optional PRODUCT-SKU value from
 * GlobalData selects which resource set to read. Each entry's picture is loaded from the assembly
 * folder and shrunk to fit within 264x160 pixels while keeping its aspect ratio.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;

using VideoOS.Installer.Common;
using VideoOS.Installer.Common.Utilities;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.CoGraphicsPlugin
{
    public class GraphicsProvider : IGraphicsProvider
    {
        private const string GraphicsResFileName = "Graphics.resx";

        /// <summary>
        /// Stays null until the first CultureChanged event, so calls made before any culture change
        /// read the neutral Graphics.resx.
        /// </summary>
        private string _languageId;

        public GraphicsProvider()
        {
            // Subscribing here means every later culture switch changes which file the next
            // GetGraphics call opens.
            CultureManager.Instance.CultureChanged += Instance_CultureChanged;
        }

        private void Instance_CultureChanged(
            object sender,
            CultureChangedEventArgs e)
        {
            _languageId = e.Culture.Name;
        }

        public List<GraphicsInfo> GetGraphics()
        {
            try
            {
                var list = new List<GraphicsInfo>();
                var fileName = GraphicsResFileName;
                // For a culture named "de-DE" the localized file becomes
                // de-DE\Graphics.de-DE.resx, relative to the assembly folder.
                if (!string.IsNullOrEmpty(_languageId))
                {
                    fileName = Path.Combine(
                        _languageId,
                        string.Format("Graphics.{0}.resx", _languageId));
                }

                // The en-US copy is preferred as the default when it exists next to the assembly;
                // otherwise the root Graphics.resx is used.
                var defaultFileName = Path.Combine("en-US", GraphicsResFileName);
                // The existence check uses the same assembly folder that the reader later receives
                // combined with the file name.
                if (!File.Exists(Path.Combine(
                        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty,
                        defaultFileName)))
                {
                    defaultFileName = GraphicsResFileName;
                }

                var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Both the localized path and the default path are handed to the reader, which
                // resolves entries from them.
                var reader = new GraphicsResourceReader(
                                path != null ? Path.Combine(path, fileName) : fileName,
                                path != null ? Path.Combine(path, defaultFileName) : defaultFileName);

                string sku;
                // A missing or empty SKU sends the read to GetAllFromDefault instead of the
                // SKU-specific set.
                GlobalData.TryGetValue("PRODUCT-SKU", out sku);

                var resourceDict =
                    !string.IsNullOrEmpty(sku)
                        ? reader.GetAllFromSku(sku)
                        : reader.GetAllFromDefault();

                foreach (var resourceItem in resourceDict)
                {
                    list.Add(new GraphicsInfo
                             {
                                 Caption = resourceItem.Value.Caption,
                                 Image = LoadImage(Path.Combine(path, resourceItem.Value.PictureName)),
                                 Name = resourceItem.Key,
                                 Text = resourceItem.Value.Text
                             });
                }

                return list;
            }
            catch (ArgumentNullException e)
            {
                // Only these two exception types are caught; the caller gets null rather than a
                // list, and any other exception propagates.
                LogManager.Write(e.Message);
                LogManager.Write(
                    string.Format(
                        "Loading graphics resources failed! Parameter '{0}' should be specified",
                        e.ParamName));
                return null;
            }
            catch (FileNotFoundException e)
            {
                LogManager.Write(e.Message, TraceEventType.Critical);
                LogManager.Write(e.FileName + "doesn't exist", TraceEventType.Critical);
                return null;
            }
        }

        private Image LoadImage(string fileName)
        {
            var initialImage = Image.FromFile(fileName);
            return ScaleImage(initialImage);
        }

        private Image ScaleImage(Image initialImage)
        {
            // Images within 264x160 are returned unchanged; larger ones are scaled by the smaller
            // of the two ratios so both sides fit. Example: 528x200 gives ratios 0.5 and 0.8, so
            // 0.5 is used and the result is 264x100.
            if (initialImage.Width > 264 || initialImage.Height > 160)
            {
                // resize for the max size
                var ratioX = (double)264 / initialImage.Width;
                var ratioY = (double)160 / initialImage.Height;

                return ScaleImage(initialImage, Math.Min(ratioX, ratioY));
            }

            return initialImage;
        }

        /// <summary>
        /// Truncates the scaled dimensions to integers and draws the source into a new bitmap of
        /// that size.
        /// </summary>
        public static Image ScaleImage(Image image, double ratio)
        {
            // new width and height based on supplied ratio
            int width = (int) (image.Width * ratio);
            int height = (int) (image.Height * ratio);              

            var bmp = new Bitmap(width, height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
            g.DrawImage(image, 0, 0, width, height);

            return bmp;
        }
    }
}
