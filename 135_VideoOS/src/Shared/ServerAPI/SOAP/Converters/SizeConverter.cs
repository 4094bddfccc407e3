/*
 * Copies height and width of an interface size into a new recorder SOAP proxy Size; a null input
 * throws NullReferenceException.
 */
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.SOAP.Converters
{
    public static class SizeConverter 
    {
        public static Common.Proxy.Recorder.Size ConvertToRecorderWsdl(ISize size)
        {
            return new Common.Proxy.Recorder.Size
            {
                Height = size.Height,
                Width = size.Width
            };
        }
    }
}
