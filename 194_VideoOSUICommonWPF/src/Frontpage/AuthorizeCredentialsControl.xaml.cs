/*
 * Code-behind for a WPF control; its constructor only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace VideoOS.UI.Common.WPF.Frontpage
{
    [ExcludeFromCodeCoverage]
    public partial class AuthorizeCredentialsControl
    {
        public AuthorizeCredentialsControl()
        {
            InitializeComponent();
        }
    }
}
