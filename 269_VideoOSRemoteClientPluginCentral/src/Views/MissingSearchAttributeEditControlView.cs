#region using

using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;

#endregion using

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views;

/// <summary>
/// UI Control that present options on how to handle missing criteria for the selected machine,
/// in the performing the Centraliced Event Search
/// </summary>
public partial class MissingSearchAttributeEditControlView
{
    /// <inheritdoc />
    public MissingSearchAttributeEditControlView()
    {
        // The view has no logic of its own. Its content comes from the XAML and its DataContext.
        this.InitializeComponent();
    }
}
