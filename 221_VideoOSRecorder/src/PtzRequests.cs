namespace VideoOS.Recorder
{
    using System;
    using System.Globalization;

    using VideoOS.Common.Integration.Communication;
    using VideoOS.Common.Integration.Drivers;
    using VideoOS.Recorder.ObjectModel;

	/// <summary>
	/// Abstract request base class.
	/// </summary>
	internal abstract class PtzRequestBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.PtzRequestBase"/> class.
		/// </summary>
		/// <param name="priority">Priority.</param>
		protected PtzRequestBase(int priority)
		{
			// Higher numbers win; sessions compare on the same scale.
			Priority = priority;
		}

		/// <summary>
		/// Gets the priority of the request.
		/// </summary>
		internal int Priority { get; private set; }

		/// <summary>
		/// Execute request on device.
		/// </summary>
		/// <param name="device">Device to operate on.</param>
		internal abstract void Execute(IDevice device);

		/// <summary>
		/// Check the ptz device for support for IPtz. 
		/// </summary>
		/// <param name="device">Device to check or throw PtztException.</param>
		internal static void Check4IPtz(IDevice device)
		{
			// Throws rather than returning false so every Execute aborts inside its device lock
			// with a typed error.
			if (!device.IsPtzDevice)
			{
				throw new PtzException("Device is not IPtz", PtzErrorDetail.DeviceNotPtz);
			}
		}
	}

	/// <summary>
	/// Goto preset request.
	/// </summary>
	internal sealed class GotoPresetPtzRequest : PtzRequestBase
	{
		private string _presetKey;
		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.GotoPresetPtzRequest"/> class.
		/// </summary>
		/// <param name="priority">Priority.</param>
		/// <param name="presetKey">Preset key.</param>
		internal GotoPresetPtzRequest(int priority, string presetKey) : base(priority)
		{
			_presetKey = presetKey;
		}

		#region PtzRequestBase Overrides
		/// <summary>
		/// Execute the request.
		/// </summary>
		/// <param name="device">Device.</param>
		internal override void Execute(IDevice device)
		{
			// Read-only hardware returns silently without moving, so the request counts as done
			// for the caller.
			if (device.Hardware.IsReadOnly)
            {
				return;  // Do not move devices in playback mode. 
            }

            // Every request locks the device itself, the same object the data holder locks when
            // binding, so moves on one camera never overlap.
            lock (device)
			{
				// Checked inside the lock because preset support is only meaningful for the device
				// state held there.
				if (!device.IsPresetDevice)
				{
					throw new PtzException("Device is not IPreset", PtzErrorDetail.DeviceNotPreset);
				}
				device.PresetHandler.GotoPreset(_presetKey);
			}
		}
		#endregion
	}

	/// <summary>
	/// Move to home position pan/tilt/zoom request.
	/// </summary>
	internal sealed class MoveHomePtzRequest : PtzRequestBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.MoveHomePtzRequest"/> class.
		/// </summary>
		/// <param name="priority">Priority.</param>
		internal MoveHomePtzRequest(int priority) : base(priority)
		{
		}

		#region PtzRequestBase overrides
		/// <summary>
		/// Execute the request.
		/// </summary>
		/// <param name="device">Device.</param>
		internal override void Execute(IDevice device)
		{
			if (device.Hardware.IsReadOnly)
			{
				return;  // Do not move devices in playback mode. 
			}

			lock (device)
			{
				Check4IPtz(device);
				device.PtzHandler.MoveHome();
			}
		}
		#endregion
	}

	/// <summary>
	/// Abort PTZ operation request.
	/// </summary>
	internal sealed class MoveStopPtzRequest : PtzRequestBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.MoveStopPtzRequest"/> class.
		/// </summary>
		/// <param name="priority">Priority.</param>
		internal MoveStopPtzRequest(int priority) : base(priority)
		{
		}

		#region PtzRequestBase overrides
		/// <summary>
		/// Execute request.
		/// </summary>
		/// <param name="device">Device.</param>
		internal override void Execute(IDevice device)
		{
			if (device.Hardware.IsReadOnly)
			{
				return;  // Do not move devices in playback mode. 
			}

			lock (device)
			{
				Check4IPtz(device);
				device.PtzHandler.MoveStop();
			}
		}
		#endregion
	}

	/// <summary>
	/// Ptz movement request.
	/// </summary>
	internal sealed class MovePtzRequest : PtzRequestBase
	{
		private PtzArgs _ptzArgs;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.MovePtzRequest"/> class.
		/// </summary>
		/// <param name="priority">Priority.</param>
		/// <param name="ptzArgs">Movement values.</param>
		internal MovePtzRequest(int priority, PtzArgs ptzArgs) : base(priority)
		{
			_ptzArgs = ptzArgs;
		}

		#region PtzRequestBase overrides
		/// <summary>
		/// Execute request.
		/// </summary>
		/// <param name="device">Device.</param>
		internal override void Execute(IDevice device)
		{
			if (device.Hardware.IsReadOnly)
			{
				return;  // Do not move devices in playback mode. 
			}

			lock (device)
			{
				Check4IPtz(device);
				device.PtzHandler.Move(_ptzArgs);
			}
		}
		#endregion
		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <returns>String representing the request.</returns>
		public override string ToString()
		{
			// Invariant culture keeps decimal separators stable in logs regardless of server
			// locale.
			return String.Format(CultureInfo.InvariantCulture,
								 "{0}; Pan: {1} ({2}); Tilt: {3} ({4}); Zoom: {5} ({6});",
								 GetType().Name,
								 _ptzArgs.Pan, _ptzArgs.PanSpeed,
								 _ptzArgs.Tilt, _ptzArgs.TiltSpeed,
								 _ptzArgs.Zoom, _ptzArgs.ZoomSpeed);

		}
	}

	/// <summary>
	/// Ptz relative movement request.
	/// </summary>
	internal sealed class MoveRelativePtzRequest : PtzRequestBase
	{
		private PtzArgs _ptzArgs;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.MoveRelativePtzRequest"/> class.
		/// </summary>
		/// <param name="priority">Priority.</param>
		/// <param name="ptzArgs">Movement values.</param>
		internal MoveRelativePtzRequest(int priority, PtzArgs ptzArgs) : base(priority)
		{
			_ptzArgs = ptzArgs;
		}

		#region PtzRequestBase overrides
		/// <summary>
		/// Execute request.
		/// </summary>
		/// <param name="device">Device.</param>
		internal override void Execute(IDevice device)
		{
			if (device.Hardware.IsReadOnly)
			{
				return;  // Do not move devices in playback mode. 
			}

			lock (device)
			{
				Check4IPtz(device);
				device.PtzHandler.MoveRelative(_ptzArgs);
			}
		}
		#endregion
		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <returns>String representing the request.</returns>
		public override string ToString()
		{
			return String.Format(CultureInfo.InvariantCulture,
								 "{0}; Pan: {1} ({2}); Tilt: {3} ({4}); Zoom: {5} ({6});",
								 GetType().Name,
								 _ptzArgs.Pan, _ptzArgs.PanSpeed,
								 _ptzArgs.Tilt, _ptzArgs.TiltSpeed,
								 _ptzArgs.Zoom, _ptzArgs.ZoomSpeed);

		}
	}

	/// <summary>
	/// Ptz absolute movement request.
	/// </summary>
	internal sealed class MoveAbsolutePtzRequest : PtzRequestBase
	{
		private PtzArgs _ptzArgs;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.MoveAbsolutePtzRequest"/> class.
		/// </summary>
		/// <param name="priority">Priority.</param>
		/// <param name="ptzArgs">Movement values.</param>
		internal MoveAbsolutePtzRequest(int priority, PtzArgs ptzArgs) : base(priority)
		{
			_ptzArgs = ptzArgs;
		}

		#region PtzRequestBase overrides
		/// <summary>
		/// Execute request.
		/// </summary>
		/// <param name="device">Device.</param>
		internal override void Execute(IDevice device)
		{
			if (device.Hardware.IsReadOnly)
			{
				return;  // Do not move devices in playback mode. 
			}

			lock (device)
			{
				Check4IPtz(device);
				device.PtzHandler.MoveAbsolute(_ptzArgs);
			}
		}
		#endregion
		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <returns>String representing the request.</returns>
		public override string ToString()
		{
			return String.Format(CultureInfo.InvariantCulture,
								 "{0}; Pan: {1} ({2}); Tilt: {3} ({4}); Zoom: {5} ({6});",
								 GetType().Name,
								 _ptzArgs.Pan, _ptzArgs.PanSpeed,
								 _ptzArgs.Tilt, _ptzArgs.TiltSpeed,
								 _ptzArgs.Zoom, _ptzArgs.ZoomSpeed);

		}
	}

	/// <summary>
	/// Joystick command request.
	/// </summary>
	internal sealed class MoveJoystickPtzRequest : PtzRequestBase
	{
		private string _command;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.MoveJoystickPtzRequest"/> class.
		/// </summary>
		/// <param name="priority">Priority.</param>
		/// <param name="command">Joystick command.</param>
		internal MoveJoystickPtzRequest(int priority, string command) : base(priority)
		{
			_command = command;
		}

		#region PtzRequestBase overrides
		/// <summary>
		/// Execute request.
		/// </summary>
		/// <param name="device">Device.</param>
		internal override void Execute(IDevice device)
		{
			if (device.Hardware.IsReadOnly)
			{
				return;  // Do not move devices in playback mode. 
			}

			lock (device)
			{
				Check4IPtz(device);
				device.PtzHandler.MoveJoystick(_command);
			}
		}
		#endregion
		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <returns>String representing the request.</returns>
		public override string ToString()
		{
			// The command string is logged as given; a null command prints empty.
			return String.Format(CultureInfo.InvariantCulture, "{0}; Command: {1}", 
				GetType().Name,
				_command);
		}

	}

	/// <summary>
	/// MoveCenterOnPositionInView request
	/// </summary>
	internal sealed class CenterOnPositionInViewPtzRequest : PtzRequestBase
	{
		double _positionX;
		double _positionY;
		double _imageWidth;
		double _imageHeight;
		double _actualWidth;
		double _actualHeight;
		double _zoom;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.CenterOnPositionInViewPtzRequest"/> class.
		/// </summary>
		/// <param name="priority">Priority.</param>
		/// <param name="positionX">x coordinate</param>
		/// <param name="positionY">y coordinate</param>
		/// <param name="imageWidth">The width of the current image displayed (pixels).</param>
		/// <param name="imageHeight">The height of the current image displayed (pixels).</param>
		/// <param name="actualWidth">The actual width of the image that has been clicked on (pixels).</param>
		/// <param name="actualHeight">The actual height of the image that has been clicked on (pixels).</param>
		/// <param name="zoom">Zoom value to apply around the center point.</param>
		internal CenterOnPositionInViewPtzRequest(int priority, double positionX, double positionY, double imageWidth, double imageHeight, double actualWidth, double actualHeight, double zoom) : base(priority)
		{
			_positionX = positionX;
			_positionY = positionY;
			_imageWidth = imageWidth;
			_imageHeight = imageHeight;
			_actualWidth = actualWidth;
			_actualHeight = actualHeight;
			_zoom = zoom;
		}

		#region PtzRequestBase overrides
		/// <summary>
		/// Execute request.
		/// </summary>
		/// <param name="device">Device.</param>
		internal override void Execute(IDevice device)
		{
			if (device.Hardware.IsReadOnly)
			{
				return;  // Do not move devices in playback mode. 
			}

			lock (device)
			{
				Check4IPtz(device);
				// Both displayed and actual image sizes are passed so the handler can scale the
				// clicked point between them.
				device.PtzHandler.CenterOnPositionInView(_positionX, _positionY, _imageWidth, _imageHeight, _actualWidth, _actualHeight, _zoom);
			}
		}
		#endregion
		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <returns>String representing the request.</returns>
		public override string ToString()
		{
			return String.Format(CultureInfo.InvariantCulture, 
				"{0}; PositionX: {1}; PositionY: {2}; ImageWidth: {3}; ImageHeight: {4}; ActualWidth: {5}, ActualHeight: {6}; Zoom: {7};",
				GetType().Name,
				_positionX, 
				_positionY, 
				_imageWidth, 
				_imageHeight,
                _actualWidth,
                _actualHeight,
				_zoom);
		}
	}

	/// <summary>
	/// CenterAndZoomToRectangle request
	/// </summary>
	internal sealed class CenterAndZoomToRectanglePtzRequest : PtzRequestBase
	{
        double _positionLeft;
        double _positionTop;
		double _positionRight;
		double _positionBottom;
		double _imageWidth;
		double _imageHeight;
		double _actualWidth;
		double _actualHeight;

		/// <summary>
		/// Initializes a new instance of the <see cref="VideoOS.Recorder.CenterAndZoomToRectanglePtzRequest"/> class.
		/// </summary>
		/// <param name="priority">Priority.</param>
		/// <param name="positionLeft">x coordinate of left edge of rectangle clicked</param>
		/// <param name="positionTop">y coordinate of top edge of rectangle clicked</param>
		/// <param name="positionRight">x coordinate of right edge of rectangle clicked</param>
		/// <param name="positionBottom">y coordinate of bottom edge of rectangle clicked</param>
		/// <param name="imageWidth">The width of the current image displayed (pixels).</param>
		/// <param name="imageHeight">The height of the current image displayed (pixels).</param>
		/// <param name="actualWidth">The actual width of the image that has been clicked on (pixels).</param>
		/// <param name="actualHeight">The actual height of the image that has been clicked on (pixels).</param>
		internal CenterAndZoomToRectanglePtzRequest(int priority, double positionLeft, double positionTop, double positionRight, double positionBottom, double imageWidth, double imageHeight, double actualWidth, double actualHeight) : base(priority)
		{
			_positionLeft = positionLeft;
			_positionTop = positionTop;
			_positionRight = positionRight;
			_positionBottom = positionBottom;
			_imageWidth = imageWidth;
			_imageHeight = imageHeight;
			_actualWidth = actualWidth;
			_actualHeight = actualHeight;
		}

		#region PtzRequestBase overrides
		/// <summary>
		/// Execute request.
		/// </summary>
		/// <param name="device">Device.</param>
		internal override void Execute(IDevice device)
		{
			if (device.Hardware.IsReadOnly)
			{
				return;  // Do not move devices in playback mode. 
			}

			lock (device)
			{
				Check4IPtz(device);
				// Rectangle edges are in the clicked image's coordinates, scaled like the
				// center-on request.
				device.PtzHandler.CenterAndZoomToRectangle(_positionLeft, _positionTop, _positionRight, _positionBottom, _imageWidth, _imageHeight, _actualWidth, _actualHeight);
			}
		}
		#endregion
		/// <summary>
		/// Convert to string.
		/// </summary>
		/// <returns>String representing the request.</returns>
		public override string ToString()
		{
			return String.Format(CultureInfo.InvariantCulture, 
				"{0}; PositionLeft: {1}; PositionTop: {2}; PositionRight: {3}; PositionBottom: {4}; ImageWidth: {5}; ImageHeight: {6}; ActualWidth: {7}, ActualHeight: {8};",
				GetType().Name,
				_positionLeft, 
				_positionTop, 
				_positionRight, 
				_positionBottom, 
				_imageWidth, 
				_imageHeight,
				_actualWidth,
				_actualHeight);
		}
	}
}
