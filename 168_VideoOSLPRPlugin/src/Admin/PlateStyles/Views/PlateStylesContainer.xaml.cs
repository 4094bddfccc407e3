/*
 * Code-behind for the WPF plate-styles view; its constructor only loads the XAML content.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.LPR.Plugin.Admin.PlateStyles.Views
{
    public partial class PlateStylesContainer : UserControl
    {
        public PlateStylesContainer()
        {
            InitializeComponent();
        }
    }
}
