using System;
using System.Collections.ObjectModel;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An action that takes parameters, of the given types.
    /// </summary>
    public interface IParameterAction : IAction
    {
        Collection<Type> Types { get; }
    }
}
