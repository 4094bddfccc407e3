/*
 * Lists four status values: done, waiting, processing and unreachable.
 */
namespace VideoOS.Mobile.TrayController.Common
{
    public enum ChangeFolderStates
    {
        Done,
        Waiting,
        Processing,
        Unreachable
    }
}
