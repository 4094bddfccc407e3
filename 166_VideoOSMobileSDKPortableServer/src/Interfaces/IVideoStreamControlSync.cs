using System;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    /// <summary>
    /// Class with Video specific Stream control functionality, Rescale and Crop
    /// </summary> 
    public interface IVideoStreamControlSync
    {
        /// <summary>
        /// Example to deliver Images of 134 * 100:
        /// Rescale(134,100)
        /// 
        /// Example to shrink the image, just use smaller width or height or both:
        /// Rescale(134,50); 
        /// or 
        /// Rescale(100,100); 
        /// or 
        /// Rescale(20,30);  
        /// to shrink both dimensions
        /// 
        /// Example to enlarge the image:
        /// Rescale(150,150); 
        /// or 
        /// Rescale(200,140); 
        /// or 
        /// Rescale(120,140)
        /// 
        ///  Example to reset back to normal size. 
        ///  width and height ADD UP to 0 
        ///  Rescale(0,0);
        ///  
        /// </summary>
        /// <param name="width">Width in pixels</param>
        /// <param name="height">Height in pixels</param>
        /// <param name="timeout">Time it will wait for the action to complete before it requests a retry.</param>
        /// <returns>Reescale response</returns>
        BaseCommandResponse Rescale(int width, int height, TimeSpan timeout);

        /// <summary>
        /// Crop will crop the current frame until Unpause is called.
        /// 
        /// Example with cropping only left and right sides to 100 pixels:
        /// Crop(100, 0, width-100, 0)
        /// 
        /// Example with cropping only left and right sides to 20% of your 100% width:
        ///  Crop(width * 20 / 100, 0, width - (width * 20 / 100), 0)
        /// 
        /// Put 0 in all edges to reset the zooming back to normal.
        /// </summary>
        /// <param name="left">Left edge to crop from in pixels</param>
        /// <param name="top">Top edge to crop from in pixels</param>
        /// <param name="right">Right edge to crop from in pixels</param>
        /// <param name="bottom">Bottom edge to crop from in pixels</param>
        /// <param name="timeout">Time it will wait for the action to complete before it requests a retry.</param>
        /// <returns>Crop response</returns>
        BaseCommandResponse Crop(int left, int top, int right, int bottom, TimeSpan timeout);
    }
}
