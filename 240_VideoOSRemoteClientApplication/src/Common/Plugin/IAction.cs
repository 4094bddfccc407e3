using System.Reflection;
using VideoOS.RemoteClient.Application.Actions;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An action that can be invoked by its full name, from keyboard shortcuts, joysticks, overlay buttons and scripts; see <see cref="ActionBase"/>.
    /// </summary>
    public interface IAction : IActionPlugin
    {
        /// <summary>
        /// The method that holds the code for the action.
        /// </summary>
        MethodInfo MethodInfo { get; }

        IActionGroup Group { get; }

        string Name { get; }

        string DisplayName { get; }

        string FullName { get; }
    }
}
