/*
 * Delegate that receives a raw response stream carrying device state.
 */
using System.IO;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public delegate void ParceDeviceState(Stream responseStream);
}
