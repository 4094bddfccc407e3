using System.Reflection;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An action with a second method (for example start and stop); see <see cref="Actions.DoubleActionBase"/>.
    /// </summary>
    public interface IDoubleAction : IAction
    {
        MethodInfo MethodInfo2 { get; }

        string Name2 { get; }

        string FullName2 { get; }
    }
}
