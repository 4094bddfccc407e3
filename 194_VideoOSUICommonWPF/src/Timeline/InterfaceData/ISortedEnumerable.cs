using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.Timeline.InterfaceData
{
    /// <summary>
    /// A sequence whose items come in sorted order (time intervals by their begin time).
    /// </summary>
    public interface ISortedEnumerable<out T> : IEnumerable<T>
    {
    }
}
