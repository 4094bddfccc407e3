/*
 * Handler signature for a request to change the selected camera, taking CameraEventArgs.
 */
namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	public delegate void SelectedCameraChangeRequestEventHandler(object sender, CameraEventArgs e);
}
