/*
 * Pairs a driver's integer number with its Guid identifier.
 */
using System;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class DriverModel
    {
        public int DriverNumber { get; set; }
        public Guid DriverId { get; set; }
    }
}
