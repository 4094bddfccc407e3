using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace VideoOS.Mobile.Oem
{
    /// <summary>
    /// The co-branding of the mobile server: its large, small and web logos, the link they lead to
    /// and the server's description, from the co-branding licence's OEM resources. They are read by
    /// InitFromEnvironmentSdk; until then none is set.
    /// </summary>
    public class CoBrandingManager
    {
        public static CoBrandingManager Instance { get; } = new CoBrandingManager();

        public Image LogoLargeImage { get; private set; }
        public Image LogoSmallImage { get; private set; }
        public Image LogoWebImage { get; private set; }
        public string LogoUrl { get; private set; }
        public string ServerName { get; private set; }

        /// <summary>The logos as JPEG data, as the server hands them out; null where a logo is not set.</summary>
        public byte[] LogoLarge => ToJpeg(LogoLargeImage);
        public byte[] LogoSmall => ToJpeg(LogoSmallImage);
        public byte[] LogoWeb => ToJpeg(LogoWebImage);

        /// <summary>Co-branding is shown only when every field is set.</summary>
        public bool CoBrandingEnabled => CheckAllFieldsAreSet();

        public void InitFromEnvironmentSdk()
        {
            LogoLargeImage = PribeZoWrapperOem.GetOemImage(PribeZoWrapperOem.LogoLargeName);
            LogoSmallImage = PribeZoWrapperOem.GetOemImage(PribeZoWrapperOem.LogoSmallName);
            LogoWebImage = PribeZoWrapperOem.GetOemImage(PribeZoWrapperOem.LogoWebName);
            LogoUrl = PribeZoWrapperOem.GetOemString(PribeZoWrapperOem.CobrandLinkName);
            ServerName = PribeZoWrapperOem.GetOemStringSingleLine(PribeZoWrapperOem.ServerDescriptionName);
        }

        public bool CheckAllFieldsAreSet()
        {
            return Fields.All(field => field != null);
        }

        public bool CheckAtLeastOneFieldsIsSet()
        {
            return Fields.Any(field => field != null);
        }

        private object[] Fields => new object[] { LogoLargeImage, LogoSmallImage, LogoWebImage, LogoUrl, ServerName };

        private static byte[] ToJpeg(Image image)
        {
            if (image == null)
                return null;
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }
    }
}
