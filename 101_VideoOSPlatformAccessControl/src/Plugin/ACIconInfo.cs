using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Information about icons that an <see cref="AccessControlPlugin" /> contributes to the system.
    /// </summary>
    public sealed class ACIconInfo
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ACIconInfo"/> class.
        /// </summary>
        /// <param name="key">The key of the icon.</param>
        /// <param name="bitmap">The bitmap.</param>
        public ACIconInfo(string key, Bitmap bitmap)
        {
            // The single bitmap goes through the same resizing path as a list, so the icon still
            // gets all six sizes.
            this.Key = key;
            this.Icon = Create(
                new List<Bitmap>
                    {
                        bitmap,
                    });
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ACIconInfo"/> class.
        /// </summary>
        /// <param name="key">The key of the icon.</param>
        /// <param name="bitmaps">The bitmaps.</param>
        public ACIconInfo(string key, IEnumerable<Bitmap> bitmaps)
        {
            // The sequence is copied once, so a lazy or changing source is read only once. A null
            // becomes an empty list.
            bitmaps =
                new ReadOnlyCollection<Bitmap>(
                    bitmaps != null ? bitmaps.ToList() : new List<Bitmap>()
                    );

            this.Key = key;
            this.Icon = Create(bitmaps);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ACIconInfo"/> class.
        /// </summary>
        /// <param name="key">The key of the icon.</param>
        /// <param name="icon">The icon.</param>
        public ACIconInfo(string key, Icon icon)
        {
            this.Key = key;
            // A non-32-bit icon is replaced by a rebuilt multi-size 32-bit icon where conversion
            // succeeds.
            this.Icon = Create(icon);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the key of the icon (<c>ACControlActuatorIcon.png</c>).
        /// </summary>
        /// <value>
        /// The key of the icon.
        /// </value>
        public string Key { get; private set; }

        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        public Icon Icon { get; private set; }

        #endregion

        #region Static private functions

        private static Icon Create(Icon icon)
        {
            var bytes = IconToBytes(icon);
            // Bytes 12-13 of the saved icon hold the bit count of the first directory entry; the
            // value 32 marks an icon that already carries 32-bit alpha and is kept as it is.
            var bitCount = (uint)BitConverter.ToUInt16(bytes, 12);
            var is32BitIcon = bitCount == 32;
            if (!is32BitIcon)
            {
                try
                {
                    // Any other icon is redrawn from its handle and rebuilt through the bitmap
                    // path, so it ends up with the six 32-bit ARGB sizes.
                    using (var bitmap = Bitmap.FromHicon(icon.Handle))
                    {
                        var icon32Bit = Create(new List<Bitmap> { bitmap });
                        return icon32Bit;
                    }
                }
                catch (Exception ex)
                {
                    // No need to handle the exception as the exception can be because of the convertion to Icon 
                    // doesn't support more than 256 pixels
                }
            }
            // Reached for 32-bit icons and whenever the conversion throws; the icon passed in is
            // then returned unchanged.
            return icon;
        }

        private static Icon Create(IEnumerable<Bitmap> imagesInput)
        {
            // Whatever sizes the caller supplies, the icon always holds exactly six images: 8, 16,
            // 24, 32, 48 and 64 pixels.
            var images = CheckAndFix(imagesInput).ToList();
            var iconStream = new MemoryStream();
            var binaryWriter = new BinaryWriter(iconStream);
            var imageData = new List<byte[]>();

            // ICONDIR header: reserved 0, type 1 for an icon, then the image count, 6 bytes in
            // all.
            binaryWriter.Write((short)0);           // Reserved must be 0
            binaryWriter.Write((short)1);           // Image type - 1 indicates icon
            binaryWriter.Write((short)images.Count);   // Incidicate how many images that in the icon file

            int offset = 0x10;          // The size of each image header
            // Image data starts after the header and all directory entries; for six images that is
            // 6 + 6 * 16 = 102.
            var fileOffset = 6 + (images.Count * offset);   // The beginning offset of the image data in the file. (6 = header, imageCount*16 = imageheaders)

            for (int index = 0; index < images.Count; index++)
            {
                var image = images[index];
                var bitmapBytes = BitmapToBytes(image);

                // Width and height are stored as single bytes, so this layout only holds sizes up
                // to 255; 256 would be written as 0.
                binaryWriter.Write((byte)image.Width);
                binaryWriter.Write((byte)image.Height);
                // Palette color count and reserved byte, both zero for true-color images.
                binaryWriter.Write((byte)0);
                binaryWriter.Write((byte)0);
                binaryWriter.Write((short)1);                   // Color planes
                // Each entry carries a whole PNG stream, so the bit depth is read from the PNG
                // header rather than from the bitmap.
                binaryWriter.Write(BitmapDepth(bitmapBytes));   // Bits pr pixel
                binaryWriter.Write((uint)bitmapBytes.Length);   // Image size in number of bytes
                binaryWriter.Write((uint)fileOffset);           // The offset where the image should begin inside the .ico file.

                imageData.Add(bitmapBytes);

                // Entries are written in the same order as the data blocks further down, so every
                // offset equals the sum of the lengths before it.
                fileOffset = fileOffset + bitmapBytes.Length;
            }

            foreach (var bytes in imageData)
            {
                binaryWriter.Write(bytes);                      // Write the image data.
            }

            binaryWriter.Flush();
            iconStream.Seek(0, SeekOrigin.Begin);

            // The stream is rewound and read while it is still open; it is closed only after the
            // Icon has been constructed.
            var icon = new Icon(iconStream);

            binaryWriter.Close();
            iconStream.Close();

            return icon;
        }

        private static IEnumerable<Bitmap> CheckAndFix(IEnumerable<Bitmap> bitmaps)
        {
            // Each target size is filled independently from the same source list, which is
            // enumerated once per size.
            return new List<Bitmap>
                        {
                            FixOneImage(8, bitmaps),
                            FixOneImage(16, bitmaps),
                            FixOneImage(24, bitmaps),
                            FixOneImage(32, bitmaps),
                            FixOneImage(48, bitmaps),
                            FixOneImage(64, bitmaps),
                        };
        }

        private static short BitmapDepth(byte[] data)
        {
            // This checks for the PNG signature (0x89 'P'). Byte 24 is the IHDR bit depth per
            // channel, not bits per pixel.
            if (data[0] == 0x89 && data[1] == 0x50)
            {
                return data[24];
            }
            else
            {
                return 32;
            }
        }

        /// <summary>
        /// An image whose width matches exactly wins. Otherwise the selection falls back to a
        /// growing candidate, and that image is scaled to a pixels-by-pixels square.
        /// </summary>
        private static Bitmap FixOneImage(int pixels, IEnumerable<Bitmap> bitmaps)
        {
            Bitmap closestLower = null;
            Bitmap correctSize = null;
            foreach (Bitmap b in bitmaps)
            {
                if (b.Width == pixels)
                {
                    correctSize = b;
                    break;
                }

                if (closestLower == null)
                {
                    closestLower = b;
                }
                else
                {
                    // A wider image replaces the candidate only while the candidate is still
                    // narrower than the target. With sources 16 and 64 and a target of 48, the
                    // result is 64.
                    if (closestLower.Width < b.Width && closestLower.Width < pixels)
                    {
                        closestLower = b;
                    }
                }
            }

            if (correctSize == null)
            {
                correctSize = closestLower;
            }

            // A fresh 32-bit ARGB canvas keeps transparency in the output whatever the source
            // format is.
            var final = new Bitmap(pixels, pixels, PixelFormat.Format32bppArgb);
            var g = Graphics.FromImage(final);
            g.FillRectangle(Brushes.Transparent, 0, 0, pixels, pixels);
            if (correctSize != null)
            {
                g.DrawImage((Image)correctSize, 0, 0, pixels, pixels);
            }
            g.Dispose();
            return final;
        }

        private static byte[] BitmapToBytes(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                // Null comes back for a null bitmap or a failed PNG encode; Create would then fail
                // on the depth read.
                return null;
            }

            try
            {
                var ms = new MemoryStream();
                bitmap.Save(ms, ImageFormat.Png);
                ms.Seek(0, SeekOrigin.Begin);
                var bytes = ms.ToArray();
                ms.Close();

                return bytes;
            }
            catch (ExternalException)
            {
                return null;
            }
        }

        private static byte[] IconToBytes(Icon icon)
        {
            if (icon == null)
            {
                return null;
            }
            var ms = new MemoryStream();
            icon.Save(ms);
            ms.Seek(0, SeekOrigin.Begin);
            var bytes = ms.ToArray();
            ms.Close();

            return bytes;
        }
        #endregion
    }
}
