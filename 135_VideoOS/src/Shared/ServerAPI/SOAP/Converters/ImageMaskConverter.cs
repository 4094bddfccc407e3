/*
 * Builds the recorder SOAP proxy image mask from the interface one, converting its size through
 * SizeConverter and assigning the Mask value as is.
 */
using VideoOS.Common.Proxy.Recorder;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.SOAP.Converters
{
    public static class ImageMaskConverter
    {
        public static ImageMask ConvertToRecorderWsdl(IImageMask imageMask)
        {
            return new ImageMask
            {
                Size = SizeConverter.ConvertToRecorderWsdl(imageMask.Size),
                Mask = imageMask.Mask
            };
        }
    }
}
