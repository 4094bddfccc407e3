/*
 * Wraps an array of driver number and id pairs.
 */
namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class DriverListModel
    {
        public DriverModel[] Drivers { get; set; }
    }
}
