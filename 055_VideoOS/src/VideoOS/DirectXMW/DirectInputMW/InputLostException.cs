/*
 * Exception that only passes its message on to SystemException.
 */
namespace VideoOS.DirectXMW.DirectInputMW;

public class InputLostException : System.SystemException
{
	public InputLostException(string message)
		: base(message)
	{
	}
}
