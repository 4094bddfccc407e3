/*
 * Public fields holding eight integer readings: three axes, three rotations and two sliders.
 */
namespace VideoOS.DirectXMW.DirectInputMW;

public class JoystickState
{
	public int X;

	public int Y;

	public int Z;

	public int Rx;

	public int Ry;

	public int Rz;

	public int SliderA;

	public int SliderB;
}
