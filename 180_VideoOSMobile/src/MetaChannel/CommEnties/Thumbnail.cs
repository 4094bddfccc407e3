using System;
using System.Xml.Serialization;
using System.IO;
using System.Drawing;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
    public class Thumbnail
    {
        public const string ThumbnailName = "Thumbnail";

		/// <summary>
		/// Holds the image as Base64 text in the element body.
		/// </summary>
		[XmlText] public string Binary;

        public void FromByteArray(byte[] data)
        {
            Binary = Convert.ToBase64String(data);
        }

        public Bitmap ToBitmap()
        {
            // Throws when Binary is null or not valid Base64.
            byte[] data = Convert.FromBase64String(Binary);
            // The stream is left open, as GDI+ reads from it for the bitmap's lifetime.
            MemoryStream ms = new MemoryStream(data);
            Bitmap retVal = new Bitmap(ms);
            return retVal;
        }
	}
}
