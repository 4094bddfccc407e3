using System;
using System.Xml.Serialization;

namespace VideoOS.Installer.Configuration
{
    /// <summary>
    /// What a service action does to the service (ServiceActionHandler.Perform).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum ServiceActionType
    {
        Start,
        Stop,
        Restart,
        Kill,
    }

    /// <summary>
    /// Whether a service action names the service by its service name or by part of its name.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum SearchType
    {
        ServiceName,
        DisplayName,
    }

    /// <summary>
    /// The startup type a service action sets; NotChanged leaves it as it is.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "urn:calbevia-systems")]
    public enum StartuptypeType
    {
        NotChanged,
        Automatic,
        AutomaticDelayedStart,
        Manual,
        Disabled,
    }
}
