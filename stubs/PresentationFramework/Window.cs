// Stand-in for WPF's PresentationFramework (System.Windows), which Mono lacks. It declares the window
// and user control types that classes of platform plug-ins hold fields of or derive from (202's owner
// window, its side panel control), and the progress bar that 158's window holds, so that those classes
// load, and the element type that the platform's client control (030, which the SDK UI's 312 derives
// from) names in a signature; no window or control is ever shown here. As in WPF, a window belongs to the dispatcher of the
// thread that made it (Mono's WindowsBase holds the dispatcher).
using System.Reflection;

[assembly: AssemblyVersion("4.0.0.0")]

namespace System.Windows
{
    /// <summary>
    /// A WPF element with a layout (the type of the platform client control's theming signature).
    /// </summary>
    public class FrameworkElement
    {
    }

    /// <summary>
    /// A top-level WPF window.
    /// </summary>
    public class Window : System.Windows.Threading.DispatcherObject
    {
        /// <summary>
        /// Makes a window on the current thread, whose dispatcher WPF starts with its first object.
        /// </summary>
        public Window()
        {
            _ = System.Windows.Threading.Dispatcher.CurrentDispatcher;
        }

        /// <summary>
        /// Shows nothing here (no window is shown), so the dialog ends with no result, as a closed one does.
        /// </summary>
        public bool? ShowDialog()
        {
            return null;
        }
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

    /// <summary>
    /// A WPF progress bar.
    /// </summary>
    public class ProgressBar
    {
    }

    /// <summary>
    /// The WPF text, choice and password boxes that 005's login window holds.
    /// </summary>
    public class TextBox
    {
    }

    public class ComboBox
    {
    }

    public class PasswordBox
    {
    }

    /// <summary>
    /// The WPF grid, tree view (with the item type of 194's tree view, whose field the carousel's camera tree
    /// holds), data grid and radio button that the carousel plug-in's (204) controls and setup window hold.
    /// </summary>
    public class Grid
    {
    }

    public class TreeView
    {
    }

    public class TreeViewItem
    {
    }

    public class DataGrid
    {
    }

    public class RadioButton
    {
    }
}
