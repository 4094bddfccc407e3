// Stand-in for WPF's PresentationFramework (System.Windows), which Mono lacks. It declares the window
// and user control types that classes of platform plug-ins hold fields of or derive from (202's owner
// window, its side panel control), so that those classes load; no window or control is ever shown here.
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    /// <summary>
    /// A top-level WPF window.
    /// </summary>
    public class Window
    {
    }
}

namespace System.Windows.Controls
{
    /// <summary>
    /// A WPF user control.
    /// </summary>
    public class UserControl
    {
    }
}
