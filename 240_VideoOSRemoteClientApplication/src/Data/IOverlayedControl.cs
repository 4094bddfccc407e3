/*
 * An overlaid control supplies both a Windows Forms and a WPF user control, a z-index, and a
 * separate ShowMode for live, sync browse, async browse and setup.
 */
namespace VideoOS.RemoteClient.Application.Data;

public enum ShowMode 
{
    AlwaysVisible,
    VisibleOnMouseOverImageViewer, 
    NeverVisible,
}

public interface IOverlayedControl
{
    int ZIndex { get; }
    ShowMode LiveShowMode { get; }
    ShowMode SyncBrowseShowMode { get; }
    ShowMode AsyncBrowseShowMode { get; }
    ShowMode SetupShowMode { get; }

    System.Windows.Forms.UserControl WindowsFormsControl { get; }

    System.Windows.Controls.UserControl WpfControl { get; }
}
