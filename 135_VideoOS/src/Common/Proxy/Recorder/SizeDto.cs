using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Common.Proxy.Recorder
{
    // With binary serialization we do not want to transfer more information than needed
    // When sending several hundred items (imagas) from a sequence search, then we do not want to
    // also send properties that values are null or zero.

    internal class SizeDto : ISize
    {
        /// <summary>
        /// Width and Height are plain ints with no unit or range check here.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
