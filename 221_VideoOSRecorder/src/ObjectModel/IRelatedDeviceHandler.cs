/*
 * Declares how related devices are initialized under a token, with child relations optionally
 * included.
 */
using VideoOS.Common.Integration.Security;

namespace VideoOS.Recorder.ObjectModel
{
    interface IRelatedDeviceHandler
    {
        void InitializeRelatedDevices(SecurityToken token, bool includeChildRelated);
    }
}
