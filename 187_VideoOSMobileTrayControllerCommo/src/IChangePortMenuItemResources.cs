/*
 * Describes the two ports offered for a port change, plus a confirmation message. For each port it
 * gives the connection type, a function returning the current port, a label for the change form
 * and the port's location in the config XML.
 */
using System;
using VideoOS.Mobile.TrayController.Common.Resources;
using static VideoOS.Mobile.Utilities.LoginCheck;

namespace VideoOS.Mobile.TrayController.Common
{
    public interface IChangePortMenuItemResources
    {
        IChangePortMenuItemPortResources Port0 { get; }
        IChangePortMenuItemPortResources Port1 { get; }
        string ChangePortConfirmationMessage { get; }
    }

    public interface IChangePortMenuItemPortResources: ISettingLocatorInConfigXml
    {
        ConnectionType ConnectionType { get; }
        Func<int> PortValueProvider { get; }
        string LabelInPortChangeForm { get; }
    }
}
