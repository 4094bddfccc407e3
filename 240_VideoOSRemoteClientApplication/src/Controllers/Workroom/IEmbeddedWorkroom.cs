namespace VideoOS.RemoteClient.Application.Controllers.Workroom;

/// <summary>
/// The workroom of an embedded view (a view shown inside another window, such as a preview or a plug-in's view).
/// </summary>
public interface IEmbeddedWorkroom : IContentHolderWorkroom
{
}

/// <summary>
/// The embedded workroom of the export workspace.
/// </summary>
public interface IExportEmbeddedWorkroom : IEmbeddedWorkroom
{
}
