/*
 * Forwards a left mouse click on the header to the HeaderClickedCommand of the HeaderModel set as
 * DataContext, which in turn raises the model's HeaderClicked event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace VideoOS.Platform.SDK.UI.DirectX.Header
{
    /// <summary>
    /// Interaction logic for HeaderControl.xaml
    /// </summary>
    public partial class HeaderControl : UserControl
    {
        public HeaderControl()
        {
            InitializeComponent();
        }

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The cast yields null when DataContext is unset or is not a HeaderModel, and the
            // click is then ignored.
            var hm = this.DataContext as HeaderModel;

            if (hm != null && hm.HeaderClickedCommand != null)
            {
                hm.HeaderClickedCommand.Execute(null);
            }
        }
    }
}
