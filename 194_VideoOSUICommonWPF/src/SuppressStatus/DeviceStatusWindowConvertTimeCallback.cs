using System;

namespace VideoOS.UI.Common.WPF.SuppressStatus;

/// <summary>
/// Callback (delegate) for the SuppressStatusWindow to convert from local time to DateTime in the server time zone.
/// </summary>
public delegate DateTime SuppressStatusWindowConvertTimeCallback(DateTime dateTime);
