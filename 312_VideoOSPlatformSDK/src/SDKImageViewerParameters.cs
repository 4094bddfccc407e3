/*
 * Holds one image viewer's display settings as plain properties, together with two string-keyed
 * tables. One table keeps temporary objects of any type, such as the current digital zoom
 * rectangle that SDKDigitalZoomController reads and writes; the other keeps string configuration
 * values. GetPanoramicViewpointHomePositions turns six of those string values into a
 * DigitalZoomRectangle.
 */
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.SDK
{
    internal class SDKImageViewerParameters
    {
        /// <summary>
        /// Stores values of any type; SDKDigitalZoomController keeps the current zoom rectangle
        /// here under a fixed key.
        /// </summary>
        private System.Collections.Hashtable _propertiesTemp = new System.Collections.Hashtable();
        /// <summary>
        /// Any object can be stored, but GetProperty casts the result to string, so a value that is
        /// not a string makes reading it throw InvalidCastException.
        /// </summary>
        private System.Collections.Hashtable _properties = new System.Collections.Hashtable();

        internal bool ShowTitlebar { get; set; }

        internal bool ShowLiveIndicator { get; set; }

        internal bool ShowCameraName { get; set; }

        internal bool ShowVisibleTimeStamp { get; set; }

        internal bool UseDigitalZoom { get; set; }

        internal bool MainTainImageAspectRatio { get; set; }

        internal int ImageQuality { get; set; }

        internal int VideoQuality { get; set; }

        internal int FrameRate { get; set; }

        internal string Deinterlacing { get; set; }

        internal bool UpdateOnMotionOnly { get; set; }

        internal SDKIpixController.IpixSplitModes IpixSplitMode { get; set; }

        internal void SetTemporaryProperty(string key, object value)
        {
            _propertiesTemp[key] = value;
        }

        internal object GetTemporaryProperty(string key)
        {
            // The Hashtable indexer returns null for a missing key, which callers treat as "not
            // set".
            return _propertiesTemp[key];
        }

        internal void SetProperty(string key, object value)
        {
            _properties[key] = value;
        }

        internal string GetProperty(string key)
        {
            // A missing key gives null; a value that is not a string throws on the cast.
            return (string)_properties[key];
        }

        /// <summary>
        /// Returns the position and size in pixels that is used when the panoramic camera is zoomed all the way out,
        /// from the PanoramicViewPoint* properties of entry 0; a default DigitalZoomRectangle when any of them is missing.
        /// </summary>
        internal SDKDigitalZoomController.DigitalZoomRectangle GetPanoramicViewpointHomePositions()
        {
            string sizeW = GetProperty("PanoramicViewPointRefSizeWidth_0");
            string sizeH = GetProperty("PanoramicViewPointRefSizeHeight_0");
            string x = GetProperty("PanoramicViewPointZoomRectangleX_0");
            string y = GetProperty("PanoramicViewPointZoomRectangleY_0");
            string width = GetProperty("PanoramicViewPointZoomRectangleWidth_0");
            string height = GetProperty("PanoramicViewPointZoomRectangleHeight_0");
            // If even one of the six values is missing, the default rectangle is returned instead.
            if (sizeW != null && sizeH != null && x != null && y != null && width != null && height != null)
            {
                // Parsing with the invariant culture makes the result independent of the current
                // culture; a non-numeric or out-of-range value makes Convert.ToInt32 throw. For
                // example, "1920","1080","0","0","1920","1080" gives a 1920×1080 reference with a
                // full-size zoom rectangle, so ZoomedAllOut is true.
                System.IFormatProvider invariant = System.Globalization.NumberFormatInfo.InvariantInfo;
                return new SDKDigitalZoomController.DigitalZoomRectangle(
                    new System.Drawing.Size(System.Convert.ToInt32(sizeW, invariant), System.Convert.ToInt32(sizeH, invariant)),
                    new System.Drawing.Rectangle(System.Convert.ToInt32(x, invariant), System.Convert.ToInt32(y, invariant),
                                                 System.Convert.ToInt32(width, invariant), System.Convert.ToInt32(height, invariant)));
            }
            // The default is a 1000×1000 reference that is fully covered, which means zoomed all
            // the way out.
            return new SDKDigitalZoomController.DigitalZoomRectangle();
        }
    }
}
