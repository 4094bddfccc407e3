using System;

namespace VideoOS.UI.Common.WPF.DisableAlarm
{
    /// <summary>
    /// Callback (delegate) for the disable windows to add or modify a disabled alarm on its server;
    /// false keeps the window open.
    /// </summary>
    public delegate bool DisableWindowCallback(DisableAlarmListItem disableAlarmListItem, object serverId, bool isModifying);

    /// <summary>
    /// Callback (delegate) for the DisableWindow to delete a disabled alarm on its server.
    /// </summary>
    public delegate bool DisableWindowDeleteCallback(Guid disableItemId, Guid sourceId, object serverId);

    /// <summary>
    /// Callback (delegate) for the disable windows to convert a UTC time to the shown time zone.
    /// </summary>
    public delegate DateTime DisableWindowConvertTimeCallback(DateTime dateTime);
}
