/*
 * Defines a type whose constructor takes an identifier and an exception.
 */
using System;

namespace VideoOS.IO.Drivers.DeviceDrivers
{
    public class DriverError
    {
        public DriverError(Guid id, Exception exception)
        {
        }
    }
}
