using System;

using VideoOS.Common.Utilities;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Attribute to be placed on class being device driver for DRARIVEL video features for Image server.
    /// 
    /// To enable deciphering the image (urls) devices must use this extension class instead of the generic DeviceDriverAttribute.
    /// 
    /// This is because MeltaLio composes its primary images as concatenations of multiple images streaming in different threads.
    /// The '&' charater that is embedded in deciphering url from original MJPEG Axis image server can not be passed as single string
    /// to the MeltaLio image-composition layer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited=false)] 
	public sealed class MediaStreamDeviceAttribute : DeviceDriverAttribute 
	{

        /// <summary>
        /// Constructed from GUID string 'XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX'.
        /// </summary>
        /// <param name="guid"></param>
        public MediaStreamDeviceAttribute(string guid) : base(guid)
        {
        }
	}
}
