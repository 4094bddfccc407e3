/*
 * Declares one flag telling whether the default preset serves as the PTZ home position.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.PTZ;
using VideoOS.Common.Interfaces.Scheduler;
using VideoOS.Common.Scheduler;
using VideoOS.Platform.UserDefined;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    internal interface IPtzProviderInfo
    {
        bool PtzUseDefaultPresetAsPtzHome { get; }
    }
}
