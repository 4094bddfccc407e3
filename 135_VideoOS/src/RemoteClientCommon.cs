using System;
using System.Collections.Generic;

// The desktop client's common types (its Drivers, Interfaces and Types namespaces) that the command
// services here hand out; their own assembly stands in no part, so they are written here, with the
// members that their callers use.
namespace VideoOS.RemoteClient.Common.Drivers
{
    /// <summary>
    /// State of an input or output device; member names match the recorder service's IOState, to
    /// which it is mapped by name.
    /// </summary>
    public enum IOState
    {
        Unknown,
        Activated,
        Deactivated,
    }

    /// <summary>
    /// PTZ arguments: named movement and speed values and named automatic switches.
    /// </summary>
    public interface IPTZArgs
    {
        List<PTZPairDouble> movement { get; }
        List<PTZPairDouble> speed { get; }
        List<PTZPairBoolean> automatic { get; }

        // The client's named access to the lists (its PTZ actions and the server command controller): a movement,
        // speed or automatic switch by name ("pan", "tilt", "zoom", "focus", "iris"...), and pan, tilt and zoom by
        // property. A value that is not set reads 0 (false for a switch); the is...Available members tell.
        double Pan { get; set; }
        double PanSpeed { get; set; }
        double Tilt { get; set; }
        double TiltSpeed { get; set; }
        double Zoom { get; set; }
        double ZoomSpeed { get; set; }
        bool isPanAvailable { get; }
        bool isPanSpeedAvailable { get; }
        bool isTiltAvailable { get; }
        bool isTiltSpeedAvailable { get; }
        bool isZoomAvailable { get; }
        bool isZoomSpeedAvailable { get; }
        bool isAvailable(string name);
        bool isSpeedAvailable(string name);
        bool isAutoDefined(string name);
        double GetMovement(string name);
        double GetSpeed(string name);
        bool GetAuto(string name);
        void SetMovement(string name, double value);
        void SetSpeed(string name, double value);
        void SetAuto(string name, bool value);
        void RemoveAuto(string name);
    }

    [Serializable]
    public class PTZArgs : IPTZArgs
    {
        public List<PTZPairDouble> movement { get; } = new List<PTZPairDouble>();
        public List<PTZPairDouble> speed { get; } = new List<PTZPairDouble>();
        public List<PTZPairBoolean> automatic { get; } = new List<PTZPairBoolean>();

        public double Pan { get => GetMovement("pan"); set => SetMovement("pan", value); }
        public double PanSpeed { get => GetSpeed("pan"); set => SetSpeed("pan", value); }
        public double Tilt { get => GetMovement("tilt"); set => SetMovement("tilt", value); }
        public double TiltSpeed { get => GetSpeed("tilt"); set => SetSpeed("tilt", value); }
        public double Zoom { get => GetMovement("zoom"); set => SetMovement("zoom", value); }
        public double ZoomSpeed { get => GetSpeed("zoom"); set => SetSpeed("zoom", value); }
        public bool isPanAvailable => isAvailable("pan");
        public bool isPanSpeedAvailable => isSpeedAvailable("pan");
        public bool isTiltAvailable => isAvailable("tilt");
        public bool isTiltSpeedAvailable => isSpeedAvailable("tilt");
        public bool isZoomAvailable => isAvailable("zoom");
        public bool isZoomSpeedAvailable => isSpeedAvailable("zoom");

        public bool isAvailable(string name) => movement.Exists(p => p.Name == name);
        public bool isSpeedAvailable(string name) => speed.Exists(p => p.Name == name);
        public bool isAutoDefined(string name) => automatic.Exists(p => p.Name == name);
        public double GetMovement(string name) => movement.Find(p => p.Name == name)?.Value ?? 0;
        public double GetSpeed(string name) => speed.Find(p => p.Name == name)?.Value ?? 0;
        public bool GetAuto(string name) => automatic.Find(p => p.Name == name)?.Value ?? false;

        // A name stands once in each list: setting it again replaces its value.
        public void SetMovement(string name, double value) => Set(movement, name, value);
        public void SetSpeed(string name, double value) => Set(speed, name, value);

        public void SetAuto(string name, bool value)
        {
            PTZPairBoolean pair = automatic.Find(p => p.Name == name);
            if (pair == null)
                automatic.Add(new PTZPairBoolean { Name = name, Value = value });
            else
                pair.Value = value;
        }

        public void RemoveAuto(string name) => automatic.RemoveAll(p => p.Name == name);

        private static void Set(List<PTZPairDouble> list, string name, double value)
        {
            PTZPairDouble pair = list.Find(p => p.Name == name);
            if (pair == null)
                list.Add(new PTZPairDouble { Name = name, Value = value });
            else
                pair.Value = value;
        }
    }

    /// <summary>
    /// The names of the client's camera settings in PTZ arguments (movement, speed and automatic switch).
    /// </summary>
    public static class PTZArgsProperty
    {
        public const string Focus = "focus";
        public const string Iris = "iris";
        public const string Gain = "gain";
        public const string Brightness = "brightness";
        public const string Shutter = "shutter";
    }

    [Serializable]
    public class PTZPairDouble
    {
        public string Name { get; set; }
        public double Value { get; set; }
    }

    [Serializable]
    public class PTZPairBoolean
    {
        public string Name { get; set; }
        public bool Value { get; set; }
    }
}

namespace VideoOS.RemoteClient.Common.Interfaces
{
    /// <summary>A system dashboard (system monitor) tile configuration: the stored tile contract (129) that the dashboard's
    /// tiles provider builds its tiles from, with the tile's name.</summary>
    public interface ISystemDashboard : VideoOS.Common.Interfaces.ISystemDashboard
    {
        int Id { get; }
        string Name { get; }
        IList<int> EventTypes { get; }
        string SingleStateSourceId { get; }
        string StateSourceType { get; }
        int Position { get; }
    }

    /// <summary>A state source that a system dashboard shows.</summary>
    public interface ISystemDashboardStateSource
    {
        Guid Id { get; }
        string Name { get; }
    }
}

namespace VideoOS.RemoteClient.Common.Types
{
    using VideoOS.RemoteClient.Common.Interfaces;

    public class SystemDashboard : ISystemDashboard
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public IList<int> EventTypes { get; set; }
        public string SingleStateSourceId { get; set; }
        public string StateSourceType { get; set; }
        public int Position { get; set; }
    }

    public class SystemDashboardStateSource : ISystemDashboardStateSource
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}

namespace VideoOS.RemoteClient.Common.Login
{
    /// <summary>
    /// How the client logs in to the management server.
    /// </summary>
    public enum AuthenticationType
    {
        Unknown,
        WindowsDefault,
        Windows,
        Basic,
        Guest,
        OpenIdTokenExchange,
        // The login through an external identity provider, which the client's (240) server command controller makes
        ExternalIDP,
        // The login settings of the client's (240) offline player (a project file, no server); own value.
        Offline,
    }
}

namespace VideoOS.RemoteClient.Common
{
    /// <summary>
    /// The id of this running client, which it writes into the view items that it saves; the view group manager applies a
    /// server change of a view item only when another client wrote it. A new id each run (this build's own value: it
    /// is only written and read by the clients).
    /// </summary>
    public static class SmartClientId
    {
        public static readonly Guid SmartClientApplicationId = Guid.NewGuid();
    }
}
