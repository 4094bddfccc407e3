// VideoOS.Tools.OemManager stands in no part of the tree: the OEM settings the diagnostics tool
// reads (theme colour, logo, copyright), written from its callers. They come from the tool's
// settings (OemThemeColor, OemCopyright, OemLogoPath); the logo is a blank placeholder when none is set.
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VideoOS.Tools.OemManager
{
    public class OemManager
    {
        static OemManager _instance;

        /// <summary>Set when the settings are read by a program that embeds this manager.</summary>
        public static bool IsEmbeded { get; set; }

        public static OemManager Instance => _instance ?? (_instance = new OemManager());

        OemManager()
        {
            ThemeColor = ConfigurationManager.AppSettings["OemThemeColor"] ?? "1E90FF";
            Copyright = ConfigurationManager.AppSettings["OemCopyright"];
            var logoPath = ConfigurationManager.AppSettings["OemLogoPath"];
            CompanyToolLogo = !string.IsNullOrEmpty(logoPath) && File.Exists(logoPath) ? System.Drawing.Image.FromFile(logoPath) : new Bitmap(1, 1);
        }

        /// <summary>Six hexadecimal RGB digits.</summary>
        public string ThemeColor { get; }
        public string Copyright { get; }
        public System.Drawing.Image CompanyToolLogo { get; }

        public ImageSource ConvertToBitmapImageSource(System.Drawing.Image image, ImageFormat format)
        {
            var stream = new MemoryStream();
            image.Save(stream, format);
            stream.Position = 0;
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            return bitmap;
        }
    }
}
