/*
 * Two callbacks with event-handler signatures, for a recording server going down and coming up.
 */
using System;

namespace VideoOS.DataCollector.Service
{
    internal interface IRecordingServerStateChangeHandler
    {
        void OnRecordingServerDown(object sender, EventArgs e);

        void OnRecordingServerUp(object sender, EventArgs e);
    }
}
