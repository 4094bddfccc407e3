/*
 * Hosts the hotzone hyperlink list with its up and home buttons, which it exposes to its owner
 * through read-only properties. Once the control is loaded, it switches its window to software
 * rendering.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interop;
using System.Runtime;

namespace VideoOS.RemoteClient.Plugin.CameraNavigation
{
	/// <summary>
	/// Interaction logic for HotzoneList.xaml
	/// </summary>
    internal partial class HotzoneList : UserControl
	{
		public HotzoneList()
		{
			this.InitializeComponent();
            // The render mode belongs to the HwndTarget of the whole window hosting the control,
            // so the change affects all of that window. The source is null while the control is
            // not connected to a window, and then nothing is changed.
            this.Loaded += delegate
            {
                var source = PresentationSource.FromVisual(this);
                if (source != null)
                {
                    var target = source.CompositionTarget as HwndTarget;
                    if (target != null)
                    {
                        target.RenderMode = RenderMode.SoftwareOnly;
                    }
                }
            };
		}

        internal VideoOS.UI.Common.WPF.HyperlinkListView.HyperLinkListView HotzoneControl
        {
            get { return _hotzoneList; }
        }
        internal System.Windows.Controls.Button UpButton
        {
            get { return _upButton; }
        }
        internal System.Windows.Controls.Button HomeButton
        {
            get { return _homeButton; }
        }
    }
}
