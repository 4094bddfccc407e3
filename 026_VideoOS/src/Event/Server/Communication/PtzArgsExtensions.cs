extern alias Integration;
using Integration::VideoOS.Common.Integration.Drivers;
using VideoOS.RemoteClient.Common.Drivers;

namespace VideoOS.Event.Server.Communication
{
    /// <summary>
    /// The drivers' PTZ arguments (064) as the PTZ arguments that the command service's PTZ calls take:
    /// the same named movement, speed and automatic pairs.
    /// </summary>
    internal static class PtzArgsExtensions
    {
        internal static PTZArgs ToCommandServiceArgs(this PtzArgs ptzArgs)
        {
            var args = new PTZArgs();
            foreach (Integration::VideoOS.Common.Integration.Drivers.PtzPairDouble pair in ptzArgs.GetMovementList())
                args.movement.Add(new PTZPairDouble { Name = pair.Name, Value = pair.Value });
            foreach (Integration::VideoOS.Common.Integration.Drivers.PtzPairDouble pair in ptzArgs.GetSpeedList())
                args.speed.Add(new PTZPairDouble { Name = pair.Name, Value = pair.Value });
            foreach (Integration::VideoOS.Common.Integration.Drivers.PtzPairBoolean pair in ptzArgs.GetAutomaticList())
                args.automatic.Add(new PTZPairBoolean { Name = pair.Name, Value = pair.Value });
            return args;
        }
    }
}
