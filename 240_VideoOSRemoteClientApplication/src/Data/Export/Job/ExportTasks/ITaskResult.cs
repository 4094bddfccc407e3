/*
 * Declares an empty class with no members, state or behavior.
 */
namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    class ITaskResult
    {
    }
}
