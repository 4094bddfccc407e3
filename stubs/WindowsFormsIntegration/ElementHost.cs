// Stand-in for WPF's WindowsFormsIntegration (System.Windows.Forms.Integration), which Mono lacks: the Windows Forms
// control that hosts WPF content, which 240's Windows Forms content holder base keeps a field of. No WPF content is
// hosted here, so it is an empty control.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows.Forms.Integration
{
    /// <summary>
    /// A Windows Forms control that shows WPF content.
    /// </summary>
    public class ElementHost : System.Windows.Forms.Control
    {
    }
}
