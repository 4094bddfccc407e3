using System;
using System.Drawing;
using System.Runtime.InteropServices;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Maps.Domain.Drarivel;
using VideoOS.Platform;

namespace VideoOS.Event.Server.DRARIVEL
{
    /// <summary>
    /// Implementation of IMapPluginIcon
    /// </summary>
    public class ESPlugInIcon : IMapPluginIcon
    {
        private readonly byte[] _data;

        /// <summary>
        /// Private constructor to ensure that Data is always set.
        /// Use the other constructors that are available.
        /// </summary>
        /// <param name="id">Id for the icon</param>
        private ESPlugInIcon(Guid id)
        {
            // Only sets the id; the public constructors chain to it and then fill the readonly
            // data.
            IconId = id;
        }

        /// <summary>
        /// Create a new icon for the Map Plug-in client
        /// </summary>
        /// <param name="id">Id of the icon</param>
        /// <param name="image">Image that will be shown for the icon</param>
        public ESPlugInIcon(Guid id, Image image) : this(id)
        {
            Bitmap bitmap = null;

            if (image != null)
            {
                // Only Bitmap images are converted; any other Image type is logged and gives null
                // Data.
                bitmap = image as Bitmap;

                if (bitmap == null)
                {
                    EnvironmentManager.Instance.Log(true, "DRARIVEL Icon convert", "Format of icon unsupported", image.ToString());
                }
            }

            _data = BitmapToBytes(bitmap);
        }

        /// <summary>
        /// Create a new icon for the Map Plug-in client
        /// </summary>
        /// <param name="id">Id of the icon</param>
        /// <param name="icon">Icon that will be shown for the icon</param>
        public ESPlugInIcon(Guid id, Icon icon) : this(id)
        {
            _data = IconToBytes(icon);
        }

        /// <summary>
        /// An Unique Id. The Id is used in Data Query client to determine if an icon already exists on the client
        /// </summary>
        public Guid IconId { get; }

        /// <summary>
        /// Icon data page in the native Bitmap or native Icon format
        /// </summary>
        public byte[] Data { get { return _data; } }

        private static byte[] IconToBytes(Icon icon)
        {
            if (icon == null)
            {
                return null;
            }

            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // The stream is rewound before ToArray, although ToArray copies the whole buffer
                // whatever the position.
                icon.Save(ms);
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// A null bitmap or a GDI+ failure gives null Data instead of an exception, so consumers
        /// must accept a null Data.
        /// </summary>
        private byte[] BitmapToBytes(Bitmap bitmap)
        {
            if (bitmap == null)
            {
                return null;
            }

            try
            {
                // GetHicon creates a native icon handle that Icon.FromHandle does not own;
                // disposing the Icon leaves it alive, hence DestroyIcon in the finally block.
                using (Icon icon = Icon.FromHandle(bitmap.GetHicon()))
                {
                    try
                    {
                        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                        {
                            icon.Save(ms);
                            ms.Seek(0, System.IO.SeekOrigin.Begin);
                            return ms.ToArray();
                        }
                    }
                    finally
                    {
                        NativeMethods.DestroyIcon(icon.Handle);
                    }
                }
            }
            catch (ExternalException)
            {
                return null;
            }
        }
    }
}
