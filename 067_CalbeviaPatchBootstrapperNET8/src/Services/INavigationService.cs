/*
 * Contract for showing a view with a transition (left by default), plus a callback for
 * navigation-map moves.
 */
using Calbevia.Patch.Bootstrapper.NET8.Views;
using System.Windows.Controls;

namespace Calbevia.Patch.Bootstrapper.NET8.Services;

public interface INavigationService
{
    void ShowView(UserControl viewControl, TransitionType type = TransitionType.Left);
}
public delegate void MapNavigationDelegate(NavigationMapNode node, bool preActionResult = true);
