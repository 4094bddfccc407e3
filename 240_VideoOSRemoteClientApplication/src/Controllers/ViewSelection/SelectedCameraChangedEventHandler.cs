/*
 * Handler signature for a change of the selected camera, taking CameraEventArgs.
 */
namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	public delegate void SelectedCameraChangedEventHandler(object sender, CameraEventArgs e);
}
