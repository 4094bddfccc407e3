/*
 * Supplies alarm data settings and maps a message text to a Guid.
 */
using System;
using VideoOS.Mobile.Common;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Platform;
using VideoOS.Platform.Login;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal interface IAlarmDataSettingsProvider
    {
        AlarmDataSettingsDetail GetAlarmDataSettings();
        Guid GetMessageId(string message);
    }
}
