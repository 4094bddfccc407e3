using System;

namespace VideoOS.UI.Common.WPF.SuppressStatus;

/// <summary>
/// Callback (delegate) for the MaintenanceModeWindow to notify backing logic about deleted maintenance mode notification.
/// </summary>
public delegate bool SuppressStatusWindowDeleteCallback(Guid suppressStatusItemId, Guid sourceId, object serverId);
