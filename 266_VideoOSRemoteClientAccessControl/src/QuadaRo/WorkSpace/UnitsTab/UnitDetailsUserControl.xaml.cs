/*
 * Code-behind for the unit details control, holding no logic beyond loading its XAML-defined
 * layout.
 */
using System.Windows.Controls;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace.UnitsTab
{
    /// <summary>
    /// Interaction logic for UnitDetailsUserControl.xaml
    /// </summary>
    public partial class UnitDetailsUserControl : UserControl
    {
        public UnitDetailsUserControl()
        {
            InitializeComponent();
        }
    }
}
