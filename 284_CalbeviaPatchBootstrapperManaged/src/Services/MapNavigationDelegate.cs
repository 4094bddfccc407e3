namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Services
{
    /// <summary>
    /// Shows the node's view; preActionResult is false when the node's pre-action failed.
    /// </summary>
    public delegate void MapNavigationDelegate(NavigationMapNode node, bool preActionResult = true);
}
