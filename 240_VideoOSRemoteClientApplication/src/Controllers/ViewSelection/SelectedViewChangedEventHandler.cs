/*
 * Handler signature for a change of the selected view, taking SelectedViewChangedEventArgs.
 */
namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	public delegate void SelectedViewChangedEventHandler(object sender, SelectedViewChangedEventArgs e);
}
