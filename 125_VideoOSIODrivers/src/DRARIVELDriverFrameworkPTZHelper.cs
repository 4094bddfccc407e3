/*
 * Turns PTZ arguments into move data and suppresses repeats: it remembers the last positions and
 * speeds it returned, returns new data only when one of them changed, and Reset forgets them. A
 * static method separately maps focus arguments to a lens command string.
 */
using System;

using VideoOS.IO.Drivers.DriverFrameworkShared;

using VideoOS.Common.Integration.Drivers;
using VideoOS.IO.Drivers;

namespace VideoOS.IO.Drivers
{
	internal class DRARIVELDriverFrameworkPTZHelper
	{
		private double _lastPan;
		private double _lastTilt;
		private double _lastZoom;

		private double _lastPanSpeed;
		private double _lastTiltSpeed;
		private double _lastZoomSpeed;
		
		/// <summary>
		/// Create the template for impactful changes.
		/// </summary>
		internal PtzMoveStartData PreparePtzMoveStart(PtzArgs ptzArguments)
		{
			if (ptzArguments == null)
			{
				throw new ArgumentNullException("ptzArguments");
			}
			PtzMoveStartData ptzMoveStartData = new PtzMoveStartData();
			// An axis is copied only when both its value and its speed are available; otherwise it
			// keeps the PtzMoveStartData default, which still takes part in the comparison below.
			if (ptzArguments.PanAvailable && ptzArguments.PanSpeedAvailable)
			{
				ptzMoveStartData.Pan = ptzArguments.Pan;
				ptzMoveStartData.PanSpeed = ptzArguments.PanSpeed;
			}
			if (ptzArguments.TiltAvailable && ptzArguments.TiltSpeedAvailable)
			{
				ptzMoveStartData.Tilt = ptzArguments.Tilt;
				ptzMoveStartData.TiltSpeed = ptzArguments.TiltSpeed;
			}
			if (ptzArguments.ZoomAvailable && ptzArguments.ZoomSpeedAvailable)
			{
				ptzMoveStartData.Zoom = ptzArguments.Zoom;
				ptzMoveStartData.ZoomSpeed = ptzArguments.ZoomSpeed;
			}

			// double.Epsilon is the smallest positive double, so any difference at all counts as a
			// change. Example: two identical calls with pan 0.5 at speed 1 give data, then null.
			if (Math.Abs(ptzMoveStartData.PanSpeed - _lastPanSpeed) > double.Epsilon || Math.Abs(ptzMoveStartData.TiltSpeed - _lastTiltSpeed) > double.Epsilon ||
				Math.Abs(ptzMoveStartData.ZoomSpeed - _lastZoomSpeed) > double.Epsilon || Math.Abs(ptzMoveStartData.Pan - _lastPan) > double.Epsilon ||
				Math.Abs(ptzMoveStartData.Tilt - _lastTilt) > double.Epsilon || Math.Abs(ptzMoveStartData.Zoom - _lastZoom) > double.Epsilon)
			{
				_lastPan = ptzMoveStartData.Pan;
				_lastTilt = ptzMoveStartData.Tilt;
				_lastZoom = ptzMoveStartData.Zoom;
				_lastPanSpeed = ptzMoveStartData.PanSpeed;
				_lastTiltSpeed = ptzMoveStartData.TiltSpeed;
				_lastZoomSpeed = ptzMoveStartData.ZoomSpeed;
				return ptzMoveStartData;
			}
			return null;
		}

		internal void Reset()
		{
			// After Reset, a request whose six values are all 0 returns null, because nothing
			// differs from the zeroed fields.
			_lastPan = 0;
			_lastTilt = 0;
			_lastZoom = 0;

			_lastPanSpeed = 0;
			_lastTiltSpeed = 0;
			_lastZoomSpeed = 0;
		}

		/// <summary>
		/// Return the lens move command
		/// </summary>
		internal static string PrepareMoveLens(PtzArgs ptzArguments)
		{
			string command = null;
			// Auto focus takes precedence over a manual movement; with focus neither auto nor
			// available the result is null.
			if (ptzArguments.GetAuto("focus"))
			{
				command = "FocusAuto";
			}
			else if (ptzArguments.Available("focus"))
			{
				// Only the movement's sign matters, so any negative value, however small, starts
				// focusing up.
				switch (Math.Sign(ptzArguments.GetMovement("focus")))
				{
					case -1:
						command = "FocusUpStart";
						break;

					case 0:
						command = "FocusStop";
						break;

					case +1:
						command = "FocusDownStart";
						break;
				}
			}

			return command;
		}
	}
}
