using System;

namespace VideoOS.UI.Common.Managers
{
    /// <summary>
    /// The current time, as the client's components read it.
    /// </summary>
    public interface IDateTime
    {
        DateTime UtcNow { get; }
    }
}
