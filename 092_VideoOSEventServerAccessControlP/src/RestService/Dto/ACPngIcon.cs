/*
 * Builds an icon record for transfer, with the Guid key as text and the icon rendered as PNG
 * bytes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace VideoOS.EventServer.AccessControl.Plugin.RestService.Dto
{
    public class ACPngIcon
    {
        public string IconKey { get; set; }
        public byte[] IconData { get; set; }

        public static ACPngIcon FromSystemDrawingIcon(Guid id, Icon icon)
        {
            var ret = new ACPngIcon
            {
                IconKey = id.ToString(),
            };
            // A null icon still yields a record with its key set, and IconData stays null.
            if (icon != null)
            {
                using (var bitmap = icon.ToBitmap())
                {
                    using (var ms = new MemoryStream())
                    {
                        bitmap.Save(ms, ImageFormat.Png);
                        // ToArray returns the whole stream contents, whatever the stream position
                        // is after Save.
                        ret.IconData = ms.ToArray();
                    }
                }
            }
            return ret;
        }
    }
}
