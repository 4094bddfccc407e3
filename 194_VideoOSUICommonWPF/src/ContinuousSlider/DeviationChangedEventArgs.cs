/*
 * Carries a slider deviation to DeviationChangedEvent handlers, and only keeps values from -1 to
 * 1.
 */
namespace VideoOS.UI.Common.WPF.ContinuousSlider;
public class DeviationChangedEventArgs : System.EventArgs
{
	private double _deviation;
	public DeviationChangedEventArgs(double deviation)
	{
		// A value outside the range leaves the field at its default 0, as the setter does; for
		// example, 1.5 arrives as 0.
		if (deviation >= -1.0 && deviation <= 1.0)
		{ 
			this._deviation = deviation;
		}
	}
	public double Deviation
	{
		get
		{
			return _deviation;
		}
		set
		{
			if (value >= -1.0 && value <= 1.0)
			{
				_deviation = value;
			}
			else
			{
				_deviation = 0;
			}
		}
	}
}
