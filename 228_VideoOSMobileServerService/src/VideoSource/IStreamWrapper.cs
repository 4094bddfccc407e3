/*
 * Wraps a platform video source and returns items of the chosen StreamData type by time: exact, at
 * or before, nearest, next or previous. It also offers the begin and end of the data, and
 * parameterless next, previous and sequence steps.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Portable.VideoChannel;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    /// <summary>
    /// TData must derive from StreamData and have a public parameterless constructor.
    /// </summary>
    internal interface IStreamWrapper<TData> where TData : StreamData, new()
    {
        Platform.Data.VideoSource VideoSource { get; }
        
        IEnumerable<TData> Get(System.DateTime dateTime);
        IEnumerable<TData> GetAtOrBefore(System.DateTime dateTime);
        IEnumerable<TData> GetNearest(System.DateTime dateTime);
        IEnumerable<TData> GetNext(System.DateTime dateTime);
        IEnumerable<TData> GetPrevious(System.DateTime dateTime);
        IEnumerable<TData> GetBegin();
        IEnumerable<TData> GetEnd();
        IEnumerable<TData> GetPrevious();
        IEnumerable<TData> GetNext();
        IEnumerable<TData> GetPreviousSequence();
        IEnumerable<TData> GetNextSequence();
    }
}
