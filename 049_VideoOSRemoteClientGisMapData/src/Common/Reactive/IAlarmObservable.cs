/*
 * Observable alarm stream with an explicit Start, a running flag, and disposal.
 */
using System;

namespace VideoOS.RemoteClient.GisMapData.Common.Reactive
{
    public interface IAlarmObservable<T>: IObservable<T>, IDisposable
    {
        bool IsRunning { get; }
        void Start();
    }
}
