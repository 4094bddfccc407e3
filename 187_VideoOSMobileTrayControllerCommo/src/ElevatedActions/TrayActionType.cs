/*
 * Names sent as the first elevated command-line argument; each ElevatedAction subclass returns one
 * through ActionType.
 */
namespace VideoOS.Mobile.TrayController.Common.ElevatedActions
{
    public enum TrayActionType
    {
        StartService,
        StopService,
        RestartService,
        ChangeServerAddress,
        ChangeServerAddressSC,
        ChangeServerPorts,
        ChangeInvestigationFolder,
        LaunchServerConfigurator,
        SetPassword
    }
}
