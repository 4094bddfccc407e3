/*
 * Pairs a service id with its Version.
 */
using System;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    internal sealed class RecorderServiceVersion
    {
        public Guid ServiceId { get; set; }

        public Version Version { get; set; }
    }
}
