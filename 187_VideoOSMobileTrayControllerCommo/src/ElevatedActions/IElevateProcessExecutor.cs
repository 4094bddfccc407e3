/*
 * Abstraction that ElevatedAction calls to launch its prepared elevated process.
 */
using System.Diagnostics;

namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public interface IElevateProcessExecutor
    {
        void ExecuteElevatedProcess(ProcessStartInfo psi);
    }
}
