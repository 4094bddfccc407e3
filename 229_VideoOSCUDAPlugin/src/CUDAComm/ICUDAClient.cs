/*
 * Sends a batch of alarms asynchronously and returns a success flag paired with a time span;
 * clients are disposable.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    public interface ICUDAClient : IDisposable
    {
        Task<Tuple<bool, TimeSpan>> SendAlarmsAsync(IList<CUDAAlarm> alarms);
    }
}
