/*
 * Declares the handler signature for recorder events, which receives the sender and an
 * IRecorderEventArgs.
 */
namespace Calbevia.AxWrapper
{
	public delegate void RecorderEventHandler(object sender, IRecorderEventArgs e);
}
