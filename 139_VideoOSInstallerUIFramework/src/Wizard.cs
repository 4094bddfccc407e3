using System.Windows.Forms;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.UI.Framework.Globalization;

namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// Back and Next handlers are separate delegate types with the same signature, so one cannot be
    /// passed where the other is expected.
    /// </summary>
    public delegate bool ButtonBackEventHandler(Wizard wizard);
    public delegate bool ButtonNextEventHandler(Wizard wizard);
    public delegate void PageEventHandler(object sender, PageEventArgs e);
}
