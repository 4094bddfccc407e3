/*
 * Data holder for IImageMask; Size and Mask start null until a caller assigns them.
 */
using System.Reflection.Emit;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.BusinessData
{
    public class ImageMask : IImageMask
    {
        public ISize Size { get; set; } = null!;

        public string Mask { get; set; } = null!;
    }
}
