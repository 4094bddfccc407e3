namespace VideoOS.Platform.DriverFramework.Definitions
{
	/// <summary>
	/// Specifies details about PTZ support
	/// </summary>
	public sealed class PtzMoveSupport
	{
		/// <summary>
		/// Specifies if absolute move is supported for the dimension
		/// </summary>
		public bool AbsoluteSupport { get; set; }

		/// <summary>
		/// Specifies if relative move is supported for the dimension
		/// </summary>
		public bool RelativeSupport { get; set; }

		/// <summary>
		/// Specifies if start support is available for the dimension
		/// </summary>
		public bool StartSupport { get; set; }

		/// <summary>
		/// Specifies if stop support is available for the dimension
		/// </summary>
		public bool StopSupport { get; set; }

		/// <summary>
		/// Specifies if ptz automatic is supported for the dimension
		/// </summary>
		public bool AutomaticSupport { get; set; }

		/// <summary>
		/// Only available for PAN and TILT, specifies if speed canbe passed to the move functions
		/// </summary>
		public bool SpeedSupport { get; set; }
	}

	/// <summary>
	/// Specifies details about PTZ support
	/// </summary>
	public sealed class PtzSupport
	{
		/// <summary/>
		public PtzSupport()
		{
			// Every move dimension starts non-null with all flags false, so a default PtzSupport
			// advertises no capability until flags are set.
			PanSupport = new PtzMoveSupport();
			TiltSupport = new PtzMoveSupport();
			ZoomSupport = new PtzMoveSupport();
			// PresetSupport is likewise non-null by default; its SpeedSupport and
			// AbsoluteSpeedSupport are documented as mutually exclusive, but nothing here enforces
			// that.
			PresetSupport = new PresetSupport();
		}

		/// <summary>
		/// Specifies if center support is available
		/// </summary>
		public bool CenterSupport { get; set; }

		/// <summary>
		/// Specifies if rectangle support is available
		/// </summary>
		public bool RectangleSupport { get; set; }

		/// <summary>
		/// Specifies if home support is available
		/// </summary>
		public bool HomeSupport { get; set; }

		/// <summary>
		/// Specifies if diagonal support is available
		/// </summary>
		public bool DiagonalSupport { get; set; }

		#region Properties

		/// <summary>
		/// Pan support information
		/// </summary>
		public PtzMoveSupport PanSupport { get; set; }

		/// <summary>
		/// Tilt support information
		/// </summary>
		public PtzMoveSupport TiltSupport { get; set; }

		/// <summary>
		/// Zoom support information
		/// </summary>
		public PtzMoveSupport ZoomSupport { get; set; }

		/// <summary>
		/// Preset support information
		/// </summary>
		public PresetSupport PresetSupport { get; set; }

		#endregion
	}
}
