using System;

namespace VideoOS.Administration.AddIn.RecorderAddIn.EditHardware
{
    /// <summary>
    /// Delegate type for saving hardware changes.
    /// </summary>
    /// <param name="hardwareName">The name of the hardware that is being either added or edited.</param>
    /// <param name="address">The new hardware address to save to.</param>
    /// <param name="userName">The user name to access the device.</param>
    /// <param name="password">The password to access the device.</param>
    /// <returns>true if changes saved successfully, otherwise false.</returns>
    public delegate bool SaveChangesCallback(string hardwareName, Uri address, string userName, string password);

    /// <summary>
    /// Delegate type for reloading hardware changes.
    /// </summary>
    public delegate void ReloadChangesCallback();
}
