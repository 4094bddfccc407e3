/*
 * Exposes a settable TimeSpan timeout that proxy interfaces can inherit.
 */
using System;

namespace VideoOS.WebService.Common.Framework
{
    public interface ITimeoutSettings
    {
        TimeSpan Timeout { get; set; }

    }
}
