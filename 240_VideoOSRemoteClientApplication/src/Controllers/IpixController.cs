using System;
using System.Drawing;

namespace VideoOS.RemoteClient.Application.Controllers
{
	/// <summary>
	/// Controls the ipix viewpoints (presets) and split modes.
	/// </summary>
	public class IpixController
	{
		/// <summary>
		/// Key prefixes for storing a viewpoint's pan, tilt and zoom; each ends in an underscore.
		/// </summary>
		public const string ConfigPropStringIpixViewPointPan = "IpixViewPointPan_";
		public const string ConfigPropStringIpixViewPointTilt = "IpixViewPointTilt_";
		public const string ConfigPropStringIpixViewPointZoom = "IpixViewPointZoom_";

		public IpixController()
		{
		}

		/// <summary>
		/// The split screen modes of the ipix view.
		/// </summary>
		public enum IpixSplitModes
		{
			SplitMode1x1 = 0,
			SplitMode2x2 = 1,
		}

		#region Component Event Definitions

		public delegate void IpixPresetEventHandler(object sender, IpixPresetEventArgs e);

		/// <summary>
		/// Arguments for IpixPresetEvent.
		/// </summary>
		public class IpixPresetEventArgs : EventArgs
		{
			/// <summary>
			/// Handlers can overwrite the name through the virtual setter.
			/// </summary>
			protected string _ipixPresetName;

			public IpixPresetEventArgs(string ipixPresetName)
			{
				_ipixPresetName = ipixPresetName;
			}

			/// <summary>
			/// The name of the ipix preset selected by the user.
			/// </summary>
			public virtual string IpixPresetName
			{
				get{return _ipixPresetName;}
				set{_ipixPresetName = value;}
			}
		}

		// The events these subscribe to.
		private IpixPresetEventHandler _ipixPresetHandler;
		private EventHandler _saveViewpointHandler;
		private EventHandler _loadViewpointHandler;

		/// <summary>
		/// Occurs when a new ipix viewpoint (a preset) has been selected by the user.
		/// </summary>
		public event IpixPresetEventHandler IpixPresetEvent
		{
			add { _ipixPresetHandler += value; }
			remove { _ipixPresetHandler -= value; }
		}	
		/// <summary>
		/// An ipix preset has been selected.
		/// </summary>
		/// <param name="ipixPresetName">Name of the selected preset.</param>
		protected virtual void FireIpixPresetEvent(string ipixPresetName)
		{
            if (_ipixPresetHandler != null)
			{
                _ipixPresetHandler(this, new IpixPresetEventArgs(ipixPresetName));
			}
		}

		/// <summary>
		/// Occurs when the current ipix viewpoint needs to be stored in the camera config as a user preset.
		/// </summary>
		public event EventHandler SaveViewpointEvent
		{
			add { _saveViewpointHandler += value; }
			remove { _saveViewpointHandler -= value; }
		}
		/// <summary>
		/// Save viewpoint
		/// </summary>
		protected virtual void FireSaveViewpointEvent()
		{
            if (_saveViewpointHandler != null)
			{
				_saveViewpointHandler(this, new EventArgs());
			}
		}

		/// <summary>
		/// Occurs when the current ipix viewpoint needs to be restored from the camera config as a user preset.
		/// </summary>        
		public event EventHandler LoadViewpointEvent
		{
			add { _loadViewpointHandler += value; }
			remove { _loadViewpointHandler -= value; }
		}
		/// <summary>
		/// Loads preset from the configuration
		/// </summary>
		protected virtual void FireLoadViewpointEvent()
		{
            if (_loadViewpointHandler != null)
			{
				_loadViewpointHandler(this, new EventArgs());
			}
		}
		#endregion

        #region Public methods

        /// <summary>
        /// The ipix viewpoint (a preset) has been selected by the user.
        /// </summary>
        public void IpixPreset(string ipixPresetName)
        {
            FireIpixPresetEvent(ipixPresetName);
        }

        /// <summary>
        /// Restore the ipix viewpoint from the camera config as a user preset.
        /// </summary>        
        public void LoadViewpoint()
        {
            FireLoadViewpointEvent();
        }

        /// <summary>
        /// Save the ipix viewpoint to the camera config as a user preset.
        /// </summary>        
        public void SaveViewpoint()
        {
            FireSaveViewpointEvent();
        }
        #endregion

        #region Static methods

        /// <summary>
        /// Calculate the number of available viewpoints based on the split screen mode.
        /// </summary>
        /// <param name="ipixSplitMode">The mode selected.</param>
        /// <returns>The number of simulataneous viewpoints.</returns>
        public static int GetNumberOfViewpoints(IpixSplitModes ipixSplitMode)
        {
            // Any value outside the enum gives 1, the same as 1x1.
            switch (ipixSplitMode)
            {
                case IpixSplitModes.SplitMode1x1:
                    return 1;
                case IpixSplitModes.SplitMode2x2:
                    return 4;
            }

            return 1;
        }

        /// <summary>
        /// Convert the coordinates in the Ipix window into the viewpoint value,
        /// for 2X2 works out which quadrant the position is in.
        /// </summary>
        /// <param name="position">The position coordinates of the Ipix window.</param>
        /// <param name="ipixWindowSize">The Size of the Ipix window.</param>
        /// <param name="ipixSplitMode">The mode used in the Ipix client.</param>
        /// <returns>
        /// Return the viewpoint value from following: 
        /// 0 if there is one split screen
        /// 0, 1, 2 or 3 if there are four split screens and the position is in each quadrant starting from top left.
        /// </returns>
        public static int GetViewPointAtPosition(Point position, Size ipixWindowSize, IpixSplitModes ipixSplitMode)
        {
            // Halves use integer division, and a point exactly on a half line belongs to the right
            // or bottom quadrant. Example: width 641 gives half 320, so X 320 falls in the right
            // column.
            switch (ipixSplitMode)
            {
                case IpixSplitModes.SplitMode1x1:
                    return 0;
                case IpixSplitModes.SplitMode2x2:
                    {
                        //The viewpoints work out as follows, the means of checking the position of the mouse
                        //against the total 2*2 or 4 viewpoints.
                        // --------
                        // | 1 | 2 |
                        // --------
                        // | 3 | 4 |
                        // --------                    
                        if (position.X < ipixWindowSize.Width / 2 && position.Y < ipixWindowSize.Height / 2)
                            return 0;
                        // The diagram numbers 1 to 4 correspond to returned viewpoints 0 to 3.
                        if (position.X >= ipixWindowSize.Width / 2 && position.Y < ipixWindowSize.Height / 2)
                            return 1;
                        if (position.X < ipixWindowSize.Width / 2 && position.Y >= ipixWindowSize.Height / 2)
                            return 2;
                        if (position.X >= ipixWindowSize.Width / 2 && position.Y >= ipixWindowSize.Height / 2)
                            return 3;
                            //Should never come here so return the default IPIX viewpoint.
                            break;
                    }
            }
            // Reached for enum values other than the two modes, and by the break above.
            return 1;
        }

        /// <summary>
        /// Convert RemoteClient quality scale to an Ipix quality scale.
        /// Any other value maps to 100.
        /// </summary>
        /// <param name="quality">The RemoteClient quality value.</param>
        /// <returns>The Ipix quality value.</returns>
        public static int ConvertQualityToIpixQuality(int quality)
        {
            // A higher RemoteClient quality maps to a lower Ipix value: 101→35, 102→30, 103→25,
            // 104→20. Zero, negative and all other values give 100.
            switch (quality)
            {
                case 101: //Low
                    return 35;
                case 102: //Medium
                    return 30;
                case 103:   //High
                    return 25;
                case 104:   //Ultra High - map to full quality default
                    return 20;
                default:    //Do not change the quality
                    return 100;
            }
        }
        #endregion Static methods
    }
}
