/*
 * Delegate shape matching the ServerConnectionState operation on the tray service contract.
 */
using static VideoOS.Mobile.TrayIconComm.TrayComm;

namespace VideoOS.Mobile.TrayController.Common
{
    public delegate MobileServerState ServerConnectionState(out string surveillanceName);
}
