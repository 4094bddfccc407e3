/*
 * Delegate returning a status code, with its value as an out string.
 */
using static VideoOS.Mobile.TrayIconComm.TrayComm;

namespace VideoOS.Mobile.TrayController.Common.MenuItemDefinitions
{
    public delegate CommonReturnCode GetActionParam(out string param);
}
