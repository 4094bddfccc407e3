using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.Controllers.WorkroomController;

/// <summary>
/// The workroom controller of an embedded window; see <see cref="EmbeddedWorkroomController"/>.
/// </summary>
public interface IEmbeddedWorkroomController : IWorkroomController<IEmbeddedWorkroom>
{
}

/// <summary>
/// The workroom controller of the export workspace's embedded window.
/// </summary>
public interface IExportEmbeddedWorkroomController : IEmbeddedWorkroomController
{
}
