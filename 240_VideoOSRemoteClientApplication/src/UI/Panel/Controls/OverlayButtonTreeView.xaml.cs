/*
 * Code-behind for a WPF tree view control. It registers the control with the theme controller and,
 * once loaded, sets the rendering of the window that hosts it to software only. The inner
 * LoadAndGrowTreeView is exposed through GrowingTree.
 */
using System.Windows.Interop;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Interaction logic for OverlayButtonTreeView.xaml
    /// </summary>
    internal partial class OverlayButtonTreeView
    {
        public OverlayButtonTreeView()
        {
            InitializeComponent();
            Application.ControllerManager.ThemeController.AddWpfControl(this, true);

            // The presentation source exists only once the control is connected to a window, so
            // this runs on Loaded rather than in the constructor.
            Loaded += (sender, args) =>
                {
                    System.Windows.PresentationSource ps = System.Windows.PresentationSource.FromVisual(this);
                    if (ps != null)
                    {
                        // The render mode belongs to the window's HWND target, so the setting
                        // affects everything drawn in that window, not only this control.
                        HwndTarget hwndTarget = ps.CompositionTarget as HwndTarget;
                        if (hwndTarget != null)
                            hwndTarget.RenderMode = RenderMode.SoftwareOnly;
                    }
                };
        }

        internal LoadAndGrowTreeView GrowingTree
        {
            get
            {
                return _growingTree;
            }
        }
    }
}
