/*
 * An event delegate that passes a RuntimeContext as its subject.
 */
namespace VideoOS.SoftwareManager.Core.Manager
{
    public delegate void RuntimeContextCompleteEventHandler(RuntimeContext subject);
}
