/*
 * Declares asynchronous calls that list registered devices and that set the state for a given
 * sequence of RegisteredDevice entries.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public interface IAsyncRegisteredDevices
    {
        IAsyncResult GetRegisteredDevices(OnResponse onResponse = null);
        IAsyncResult SetRegisteredDevicesState(IEnumerable<RegisteredDevice> devices, OnResponse onResponse = null);
    }
}
