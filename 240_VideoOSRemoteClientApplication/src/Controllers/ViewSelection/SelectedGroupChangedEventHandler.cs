/*
 * Handler signature for a change of the selected group, taking SelectedGroupChangedEventArgs.
 */
namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	public delegate void SelectedGroupChangedEventHandler(object sender, SelectedGroupChangedEventArgs e);
}
