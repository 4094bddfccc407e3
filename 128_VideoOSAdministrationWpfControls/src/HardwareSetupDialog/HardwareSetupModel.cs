using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.WpfControls.HardwareSetupDialog;

/// <summary>
/// The status of a hardware setup operation.
/// </summary>
public enum HardwareSetupStatus
{
    /// <summary>
    /// Order matters if the value is stored or compared numerically; new states belong at the end.
    /// </summary>
    NotConfigured,
    Configuring,
    Configured,
    Failed
}

/// <summary>
/// Supplies the devices shown in the hardware setup dialog and applies one shared set of
/// credentials to the selected ones.
/// </summary>
public interface IHardwareSetupModel
{
    /// <summary>
    /// The dialog reads this list; its items are the devices the configure call acts on.
    /// </summary>
    IList<HardwareSetupDevice> Devices { get; }

    /// <summary>
    /// Configure the device with the username and password entered by the user.
    /// </summary>
    /// <param name="newUserName"></param>
    /// <param name="newPassword"></param>
    Task ConfigureAllSelectedHardwareAsync(string newUserName, string newPassword);
}
