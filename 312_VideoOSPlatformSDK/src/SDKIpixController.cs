using System;
using System.Diagnostics;
using System.Drawing;

namespace VideoOS.Platform.SDK
{
    /// <summary>
    /// Controls the ipix (fisheye) view of an image viewer.
    /// </summary>
    public class SDKIpixController
    {
        #region Constants
        /// <summary>
        /// Configuration property: IpixViewPointPan
        /// </summary>
        public const string ConfigPropStringIpixViewPointPan = "IpixViewPointPan_";
        /// <summary>
        /// Configuration property: IpixViewPointTilt
        /// </summary>
        public const string ConfigPropStringIpixViewPointTilt = "IpixViewPointTilt_";
        /// <summary>
        /// Configuration property: IpixViewPointZoom
        /// </summary>
        public const string ConfigPropStringIpixViewPointZoom = "IpixViewPointZoom_";
        #endregion

        /// <summary>
        /// Ipix split modes.
        /// </summary>
        public enum IpixSplitModes
        {
            /// <summary>
            /// Split mode 1x1.
            /// </summary>
            SplitMode1x1 = 0,

            /// <summary>
            /// Split mode 2x2.
            /// </summary>
            SplitMode2x2 = 1
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SDKIpixController"/> class.
        /// </summary>
        public SDKIpixController()
        {
        }

        #region Events
        /// <summary>
        /// Delegate for IpixPreset.
        /// </summary>
        public delegate void IpixPresetEventHandler(object sender, IpixPresetEventArgs e);
        /// <summary>
        /// Occurs when an ipix preset is requested.
        /// </summary>
        public event IpixPresetEventHandler IpixPresetEvent;
        /// <summary>
        /// Fires the ipix preset event.
        /// </summary>
        /// <param name="ipixPresetName">Name of the ipix preset.</param>
        protected virtual void FireIpixPresetEvent(string ipixPresetName)
        {
            if (IpixPresetEvent != null)
            {
                IpixPresetEvent(this, new IpixPresetEventArgs(ipixPresetName));
            }
        }


        /// <summary>
        /// Occurs when save viewpoint.
        /// </summary>
        public event EventHandler SaveViewpointEvent;
        /// <summary>
        /// Fires the save viewpoint event.
        /// </summary>
        protected virtual void FireSaveViewpointEvent()
        {
            if (SaveViewpointEvent != null)
            {
                SaveViewpointEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Occurs when load viewpoint.
        /// </summary>
        public event EventHandler LoadViewpointEvent;
        /// <summary>
        /// Fires the load viewpoint event.
        /// </summary>
        protected virtual void FireLoadViewpointEvent()
        {
            if (LoadViewpointEvent != null)
            {
                LoadViewpointEvent(this, new EventArgs());
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Ipix the preset.
        /// </summary>
        /// <param name="ipixPresetName">Name of the ipix preset.</param>
        public void IpixPreset(string ipixPresetName)
        {
            FireIpixPresetEvent(ipixPresetName);
        }

        /// <summary>
        /// Loads the viewpoint.
        /// </summary>
        public void LoadViewpoint()
        {
            FireLoadViewpointEvent();  // Fire LoadViewpoint event
        }

        /// <summary>
        /// Saves the viewpoint.
        /// </summary>
        public void SaveViewpoint()
        {
            FireSaveViewpointEvent();
        }

        /// <summary>
        /// Gets the number of viewpoints.
        /// </summary>
        /// <param name="ipixSplitMode">The Ipix split mode.</param>
        /// <returns>The number of viewpoints for the split mode</returns>
        public static int GetNumberOfViewpoints(IpixSplitModes ipixSplitMode)
        {
            // 1x1 shows a single view; 2x2 shows four quadrant views.
            switch (ipixSplitMode)
            {
                case IpixSplitModes.SplitMode1x1:
                    return 1;
                case IpixSplitModes.SplitMode2x2:
                    return 4;
                default:
                    Debug.Assert(false);
                    return 1;
            }
        }

        /// <summary>
        /// Return the number of viewpoint at the position given, running from 0 to GetNumberOfViewPoints()-1.
        /// </summary>
        /// <param name="position">The position of viewpoint to get.</param>
        /// <param name="ipixWindowSize">The size of the ipix window.</param>
        /// <param name="ipixSplitMode">The ipix split mode.</param>
        /// <returns>The viewpoint at position, 0 to GetNumberOfViewPoints()-1</returns>
        public static int GetViewPointAtPosition(Point position, Size ipixWindowSize, IpixSplitModes ipixSplitMode)
        {
            switch (ipixSplitMode)
            {
                case IpixSplitModes.SplitMode1x1:
                    return 0;
                case IpixSplitModes.SplitMode2x2:
                    // Quadrants are numbered row by row: 0 top-left, 1 top-right, 2 bottom-left, 3
                    // bottom-right. The midpoint belongs to the right and lower halves; e.g.
                    // window 640 x 480, point (320, 100) gives 1.
                    if (position.X < (ipixWindowSize.Width / 2) && position.Y < (ipixWindowSize.Height / 2))
                    {
                        return 0;
                    }
                    if (position.X >= (ipixWindowSize.Width / 2) && position.Y < (ipixWindowSize.Height / 2))
                    {
                        return 1;
                    }
                    if (position.X < (ipixWindowSize.Width / 2) && position.Y >= (ipixWindowSize.Height / 2))
                    {
                        return 2;
                    }
                    if (position.X >= (ipixWindowSize.Width / 2) && position.Y >= (ipixWindowSize.Height / 2))
                    {
                        return 3;
                    }
                    Debug.Assert(false);
                    break;
                default:
                    Debug.Assert(false);
                    break;
            }
            // Reached only for an unknown mode; outside debug builds the assert does nothing and 1
            // is returned.
            return 1;
        }

        /// <summary>
        /// Converts PRIBEZO QUALITY (0-100 and 101-104) to IPIX quality (100-0).
        /// </summary>
        /// <param name="quality">The quality given in PRIBEZO QUALITY format.</param>
        /// <returns>Quality in IPIX format.</returns>
        public static int ConvertQualityToIpixQuality(int quality)
        {
            // Only 101 to 104 map to reduced values; every other input, including 0 to 100,
            // returns 100.
            switch (quality)
            {
                case 101:
                    return 35;
                case 102:
                    return 30;
                case 103:
                    return 25;
                case 104:
                    return 20;
                default:
                    return 100;
            }
        }
        #endregion

        #region Nested type: IpixPresetEventArgs
        /// <summary>
        /// EventArgs for Ipix Preset.
        /// </summary>
        public class IpixPresetEventArgs : EventArgs
        {
            #region Fields
            /// <summary>
            /// The ipix preset name.
            /// </summary>
            protected string _ipixPresetName;
            #endregion

            /// <summary>
            /// Initializes a new instance of the <see cref="IpixPresetEventArgs"/> class.
            /// </summary>
            public IpixPresetEventArgs(string ipixPresetName)
            {
                _ipixPresetName = ipixPresetName;
            }

            /// <summary>
            /// Gets or sets the name of the ipix preset.
            /// </summary>
            /// <value>Name of the ipix preset.</value>
            public virtual string IpixPresetName
            {
                get
                {
                    return _ipixPresetName;
                }
                set
                {
                    _ipixPresetName = value;
                }
            }
        }
        #endregion
    }
}
