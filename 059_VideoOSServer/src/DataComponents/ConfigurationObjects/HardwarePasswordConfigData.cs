/*
 * Holds one row of query_hardware_for_password_change; each length is null when no length is
 * given.
 */
using System;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    internal sealed class HardwarePasswordConfigData
    {
        public Guid HardwareId { get; set; }

        public string MacAddress { get; set; }

        public string Username { get; set; }

        public string PasswordRequirements { get; set; }

        public int? MinPasswordLength { get; set; }

        public int? MaxPasswordLength { get; set; }
    }
}
