/*
 * Camera name and encoded image bytes for one tile; a null Image makes the tile show a no-image
 * message instead of a picture.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    public class ImageTileData
    {
        public string CameraName { get; set; }

        public IEnumerable<byte> Image { get; set; }
    }
}
