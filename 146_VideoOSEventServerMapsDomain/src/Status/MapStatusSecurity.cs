/*
 * Names the alarm read right as a string constant for the map status code.
 */
namespace VideoOS.EventServer.Maps.Domain.Status
{
    public static class MapStatusSecurity
    {
        public const string AlarmReadRights = "AlarmReadRights";
    }
}
