/*
 * Names two usages with fixed values 0 and 1, and default(FindBufferPriorityUsage) is ImageViewer.
 */
namespace VideoOS.RemoteClient.Application.Common.Utils
{
    public enum FindBufferPriorityUsage
    {
        ImageViewer = 0,
        PropertyPane = 1
    }
}
