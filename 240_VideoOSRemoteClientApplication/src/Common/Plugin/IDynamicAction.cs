using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An action made at run time (one for each view, ...), also known under the full names of older versions.
    /// </summary>
    public interface IDynamicAction : IAction
    {
        List<string> PreSC55FullNames { get; }
    }
}
