/*
 * Parameterless callback returning a bool; AsyncTask receives one as its third argument.
 */
namespace VideoOS.Common.Integration.Threading
{
	public delegate bool AbortRequested();
}
