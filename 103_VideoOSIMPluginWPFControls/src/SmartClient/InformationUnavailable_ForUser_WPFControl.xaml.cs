/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout; it has no
 * logic of its own.
 */
using System.Windows.Controls;

namespace VideoOS.IM.Plugin.WPFControls.SmartClient
{
    /// <summary>
    /// Interaction logic for InformationUnavailable_ForUser_WPFControl.xaml
    /// </summary>
    public partial class InformationUnavailable_ForUser_WPFControl : UserControl
    {
        public InformationUnavailable_ForUser_WPFControl()
        {
            InitializeComponent();
        }
    }
}
