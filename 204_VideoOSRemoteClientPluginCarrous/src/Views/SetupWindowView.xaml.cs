using System.Windows;

namespace VideoOS.RemoteClient.Plugin.Carrousel.Views;

/// <summary>
/// Interaction logic for SetupWindowView.xaml
/// </summary>
public partial class SetupWindowView : Window
{
    /// <summary>
    /// Callers set DataContext to a SetupWindowViewModel and read DialogResult after ShowDialog.
    /// </summary>
    public SetupWindowView()
    {
        InitializeComponent();
    }
}
