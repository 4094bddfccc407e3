using System;

namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Dimension of the image mask encoded in image mask string.
    /// </summary>
    public interface IImageMask
    {
        /// <summary>
        /// Dimension of image mask
        /// </summary>
        ISize Size { get; set; }

        /// <summary>
        /// Range encoded string of values [0,1] (terminated by '&lt;' character) representing 
        /// the image mask.
        /// </summary>
        /// <example>
        /// Returned mask string "1(115)0(490)1(293)0(50)1(8)0(8)1(70)0(654)&lt;" represents 
        /// image mask having 115 values set 1, 490 values set 0, 293 values set 1, 50 values set 0 and so on.
        /// </example>
        string Mask { get; set; }
    }
}
