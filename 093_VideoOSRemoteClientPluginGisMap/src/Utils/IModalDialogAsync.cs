using System.Threading.Tasks;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    /// <summary>
    /// A dialog that ShowDialogAsync hands the completion source of its task, so that the dialog can complete it itself.
    /// </summary>
    public interface IModalDialogAsync
    {
        TaskCompletionSource<bool?> AsyncTaskCompletionInfo { get; set; }
    }
}
