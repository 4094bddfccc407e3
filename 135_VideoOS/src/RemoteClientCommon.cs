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
    }

    [Serializable]
    public class PTZArgs : IPTZArgs
    {
        public List<PTZPairDouble> movement { get; } = new List<PTZPairDouble>();
        public List<PTZPairDouble> speed { get; } = new List<PTZPairDouble>();
        public List<PTZPairBoolean> automatic { get; } = new List<PTZPairBoolean>();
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
    /// <summary>A system dashboard (system monitor) tile configuration.</summary>
    public interface ISystemDashboard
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
