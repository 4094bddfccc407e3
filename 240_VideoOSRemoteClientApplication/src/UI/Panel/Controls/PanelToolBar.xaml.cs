/*
 * A WPF toolbar control that owns its view-model and can be embedded in a Windows Forms host.
 * CreateHost builds the ElementHost around it, and HostAttached wires a host made elsewhere. In
 * both cases the control copies the host's width and height on each resize. Once loaded, it
 * switches the window it renders into to software-only rendering.
 */
using System;
using System.Windows.Forms.Integration;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    /// <summary>
    /// Interaction logic for PanelToolBar.xaml
    /// </summary>
    public partial class PanelToolBar : UserControl
    {
        /// <summary>
        /// The view-model
        /// </summary>
        public PanelToolBarViewModel ViewModel { get; private set; }

        public PanelToolBar()
        {
            ViewModel = new PanelToolBarViewModel();
            Application.ControllerManager.ThemeController.AddWpfControl(this, false);
            InitializeComponent();
            // Bug #222065 workaround
            Loaded += delegate
            {
                // PresentationSource is null until the control is connected to a window, and then
                // nothing is changed. The render mode set below applies to that whole window
                // target, not only to this control.
                var source = PresentationSource.FromVisual(this);
                if (source != null)
                {
                    var hwnd = source.CompositionTarget as HwndTarget;
                    if (hwnd != null)
                        hwnd.RenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
                }
            };
        }

        public ElementHost CreateHost()
        {
            var host = new ElementHost { Child = this };
            host.SizeChanged += elementHost_SizeChanged;
            return host;
        }

        /// <summary>
        /// Use this for a host not made by CreateHost; wiring the same host both ways subscribes
        /// the handler twice.
        /// </summary>
        public void HostAttached(ElementHost elementHost)
        {
            elementHost.SizeChanged += elementHost_SizeChanged;
        }

        private void elementHost_SizeChanged(object sender, EventArgs e)
        {
            var elementHost = sender as ElementHost;
            this.Width = elementHost.Width;
            this.Height = elementHost.Height;
        }
    }
}
