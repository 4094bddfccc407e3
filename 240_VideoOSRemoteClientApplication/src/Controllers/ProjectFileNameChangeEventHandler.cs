/*
 * The handler signature that pairs the sender with ProjectFileNameChangeEventArgs data.
 */
namespace VideoOS.RemoteClient.Application.Controllers
{
    public delegate void ProjectFileNameChangeEventHandler(object sender, ProjectFileNameChangeEventArgs e);
}
