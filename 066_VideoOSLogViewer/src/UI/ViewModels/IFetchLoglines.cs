/*
 * Contract for loading log lines asynchronously; callers await the returned task.
 */
using System.Threading.Tasks;
namespace VideoOS.LogViewer.UI.ViewModels
{
    internal interface IFetchLoglines
    {
        Task FetchLoglinesAsync();
    }
}
