using System.Windows.Controls;

namespace Calbevia.Patch.Bootstrapper.NET8.Assets.Controls;

/// <summary>
/// Shows that work goes on while its length is unknown.
/// </summary>
public class LoadingIndicator : ProgressBar
{
    public LoadingIndicator()
    {
        IsIndeterminate = true;
    }
}
