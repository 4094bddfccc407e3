/*
 * Receives three observable streams, platform states plus events and actions, all passed to Start
 * together; Close ends reception.
 */
using System;
using VideoOS.Common.State;
using VideoOS.Platform.Data;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public interface ICUDADataReceiver
    {
        void Start(IObservable<IState> stateObservable, IObservable<BaseEvent> eventObservable, IObservable<BaseEvent> actionObservable);

        void Close();
    }
}
