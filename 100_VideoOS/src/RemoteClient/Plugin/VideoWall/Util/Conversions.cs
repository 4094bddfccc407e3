/*
 * Derives a monitor's width and height from its diagonal Size and aspect ratio, and reads or
 * writes its location, giving each in inches, centimeters or a fraction of the parent wall.
 * Monitor values are held in inches: the getters multiply by 2.54 for centimeters or divide by the
 * parent's Width or Height for percent, and SetLocation applies the inverse before storing.
 */
using System;
using VideoOS.RemoteClient.Data.VideoWall;

namespace VideoOS.RemoteClient.Plugin.VideoWall.Util
{
	/// <summary>
	/// Conversions converts Width and Height of a monitor between cm or inches.
	/// </summary>
	/// <remarks>A 1.0 inch = 2.54 cm</remarks>
	internal class Conversions
	{
		/// <summary>
		/// percent yields a plain ratio, 0.5 for half the parent, not a value scaled by 100.
		/// </summary>
		internal enum Messure {inches, centimeter, percent  };
		private const double centimeterprinch = 2.54;

		internal static double GetWidth( Messure messure, Monitor monitor )
		{
			double returnvalue = 0;
			double width = 0;
			if ( monitor.AspectRatio == AspectRatio.Aspect4x3 )
			{
				// The 3-4-5 triangle gives a diagonal of 5, so width is 0.8 of Size: a 20 inch 4:3
				// monitor is 16 inches wide and 12 high.
				double diagonal = Math.Sqrt( Math.Pow( 3, 2 )  + Math.Pow( 4, 2 ));
				width = monitor.Size * (4 / diagonal );
			}
			else
			{
				double diagonal = Math.Sqrt( Math.Pow( 9, 2 )  + Math.Pow( 16, 2 ));
				width = monitor.Size * (16 / diagonal );
			}


			// With no default case, a measure value outside the three listed returns 0.
			switch ( messure )
			{
				case Messure.inches:
					returnvalue = width;
					break;
				case Messure.centimeter:
					returnvalue = width * centimeterprinch;
					break;
				case Messure.percent:
					returnvalue = width / monitor.Parent.Width;
					break;
			}
			return returnvalue;
		}

		internal static double GetHeight( Messure messure, Monitor monitor )
		{
			double returnvalue = 0;
			double height = 0;
			if ( monitor.AspectRatio == AspectRatio.Aspect4x3 )
			{
				double diagonal = Math.Sqrt( Math.Pow( 3, 2 )  + Math.Pow( 4, 2 ));
				height = monitor.Size * (3 / diagonal );
			}
			else
			{
				double diagonal = Math.Sqrt( Math.Pow( 9, 2 )  + Math.Pow( 16, 2 ));
				height = monitor.Size * (9 / diagonal );
			}


			switch ( messure )
			{
				case Messure.inches:
					returnvalue = height;
					break;
				case Messure.centimeter:
					returnvalue = height * centimeterprinch;
					break;
				case Messure.percent:
					returnvalue = height / monitor.Parent.Height;
					break;
			}
			return returnvalue;
		}

		internal static double GetLocationX( Messure messure, Monitor monitor )
		{
			double returnvalue = monitor.LocationX;
			switch ( messure )
			{
				case Messure.centimeter:
					returnvalue = returnvalue * centimeterprinch;
					break;
				case Messure.percent:
					returnvalue = returnvalue / monitor.Parent.Width;
					break;
			}
			return returnvalue;
		}

		internal static double GetLocationY( Messure messure, Monitor monitor )
		{
			double returnvalue = monitor.LocationY;
			switch ( messure )
			{
				case Messure.centimeter:
					returnvalue = returnvalue * centimeterprinch;
					break;
				case Messure.percent:
					returnvalue = returnvalue / monitor.Parent.Height;
					break;
			}
			return returnvalue;
		}

		internal static void SetLocation( double x, double y, Messure messure, Monitor monitor )
		{
			double returnX = x;
			double returnY = y;
			// The inverse of the getters: 50.8 centimeters stores 20, a percent value of 0.5 on a
			// parent 100 wide stores 50, and inches pass through unchanged.
			switch ( messure )
			{
				case Messure.centimeter:
					returnX = x / centimeterprinch;
					returnY = y / centimeterprinch;
					break;
				case Messure.percent:
					returnX = x * monitor.Parent.Width;
					returnY = y * monitor.Parent.Height;
					break;
			}
			monitor.LocationX = returnX;
			monitor.LocationY = returnY;
		}

	}
}
