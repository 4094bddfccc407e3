/*
 * Code-behind for a WPF user control whose content is declared in its XAML. The constructor only
 * loads that markup.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.Data;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;


namespace VideoOS.RemoteClient.Application.UI.Panel.Controls.WPF
{
    /// <summary>
    /// Interaction logic for RecordingItemRenderer.xaml
    /// </summary>
    public partial class RecordingItemRenderer : UserControl
    {
        public RecordingItemRenderer()
        {
            this.InitializeComponent();
        }
    }
}
