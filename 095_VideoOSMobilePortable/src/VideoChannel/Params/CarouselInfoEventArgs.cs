/*
 * Event data that names one camera by Guid; the parameterless constructor leaves CameraId as
 * Guid.Empty.
 */
using System;

namespace VideoOS.Mobile.Portable.VideoChannel.Params
    {
    public class CarouselInfoEventArgs : EventArgs
        {
        public Guid CameraId;
        public CarouselInfoEventArgs()
            {
            CameraId = Guid.Empty;
            }
        public CarouselInfoEventArgs( Guid cameraId )
            {
            CameraId = cameraId;
            }
        }
    }
