using VideoOS.Platform.UI.Controls;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// A named group of actions (Application, Ptz, Views...), nested under a parent group; see <see cref="ActionGroupManager"/>.
    /// </summary>
    public interface IActionGroup
    {
        string Name { get; }

        string DisplayName { get; }

        string Heading { get; }

        VideoOSIconSourceBase Icon { get; }

        IActionGroup ParentGroup { get; }

        IActionGroup RootGroup { get; }

        string FullName { get; }

        string FullDisplayName { get; }

        /// <summary>
        /// Full display name without the top node.
        /// </summary>
        string FullDisplayNameWithoutRootGroup { get; }
    }
}
