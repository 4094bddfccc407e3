using System;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Provides an aggregator event system for the driver framework.
    /// </summary>
    public class DriverProxyEventAggregator : IDriverProxyEvents
    {
        /// <summary>
        /// The private constructor keeps Instance as the only instance.
        /// </summary>
        private DriverProxyEventAggregator() { }

        /// <summary>
        /// Gets the instance (singleton pattern).
        /// </summary>
        /// <value>The instance.</value>
        public static DriverProxyEventAggregator Instance { get; } = new DriverProxyEventAggregator();

        #region Implementation of IDriverProxyEvents

        /// <summary>
        /// Published when the Driver Proxy is unloaded.
        /// </summary>
        public event EventHandler<DriverProxyEventArgs> DriverProxyUnavailable;

        /// <summary>
        /// Called by the driver proxy to publish the event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Event data.</param>
        public void OnDriverProxyUnavailable(object sender, DriverProxyEventArgs args)
        {
            // The null-conditional call skips raising when nothing is subscribed. Handlers run
            // synchronously on the caller's thread.
            DriverProxyUnavailable?.Invoke(sender, args);
        }

        #endregion
    }

    /// <summary>
    /// Marks a plugin class with its identifier.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class PluginAttribute : Attribute
    {
        public Guid Id { get; private set; }

        /// <summary>
        /// The id must be a valid GUID string. A malformed string throws FormatException when the
        /// attribute is read through reflection.
        /// </summary>
        public PluginAttribute(string id)
        {
            Id = new Guid(id);
        }
    }

    /// <summary>
    /// A single fragment of a response from the drarivel plugin to a browsemedia request from the driver
    /// </summary>
    public class DriverBrowseFrameResponse
    {
        /// <summary>
        /// creates a new frame response
        /// </summary>
        /// <param name="data">byte array of the image in an image format that the image viewer interface in the plugin can handle. most formats should be ok</param>
        /// <param name="time">the timestamp for the frame</param>
        /// <param name="motion">whether or not the motion bit should be on/off/not defined. leaving it as not defined will mean that plugins (such as smart search) will not take this frame into account we a motion bit needs to be considered</param>
        public DriverBrowseFrameResponse(Platform.Primitives.ReadOnlySharedBuffer data, DateTime time, bool? motion)
        {
            Data = data;
            Time = time;
            Motion = motion;
        }

        /// <summary>
        /// A byte array of the image in an image format that the image viewer interface in the plugin can handle
        /// </summary>
        public Platform.Primitives.ReadOnlySharedBuffer Data { get; private set; }

        /// <summary>
        /// The timestamp for the frame
        /// </summary>
        public DateTime Time { get; private set; }

        /// <summary>
        /// Whether or not the motion bit should be on/off/not defined. leaving it as not defined will mean that plugins (such as smart search) will not take this frame into account we a motion bit needs to be considered
        /// </summary>
        public bool? Motion { get; private set; }
    }

    /// <summary>
    /// A single response from the drarivel plugin to a browsemedia request from the driver
    /// </summary>
    public class DriverBrowseMediaResponse
    {
        /// <summary>
        /// creates a new response
        /// </summary>
        /// <param name="frameResponses">list of frame responses that should be shown in a single tile sequence</param>
        /// <param name="dateTimePrevious">If the tile is empty, the responding plugin should deliver the next available timestamp before this in the dateTimePrevious property</param>
        /// <param name="dateTimeNext">If the tile is empty, the responding plugin should deliver the next available timestamp after this in the dateTimeNext property</param>
        /// <param name="recordSeqNo">If the frame is a recorded frame the recordSeqNo is reurned here. If not a recorded frame, null should be returned</param>
        /// <param name="signature">If for any reason you are delivering video material that does not match the signature from the driver - the data for that signature should be delivered here. If you leave this as null - the driver will assume that you have delivered materiale that matches the signature that was passed to the browsemedia request method</param>
        public DriverBrowseMediaResponse(DriverBrowseFrameResponse[] frameResponses, DateTime dateTimePrevious, DateTime dateTimeNext, long? recordSeqNo, Platform.Primitives.ReadOnlySharedBuffer signature)
        {
            FrameResponses = frameResponses;
            DateTimePrevious = dateTimePrevious;
            DateTimeNext = dateTimeNext;
            RecordSeqNo = recordSeqNo;
            Signature = signature;
        }

        /// <summary>
        /// list of frame responses that should be shown in a single tile sequence
        /// </summary>
        public DriverBrowseFrameResponse[] FrameResponses { get; private set; }

        /// <summary>
        /// If the tile is empty, the responding plugin should deliver the next available timestamp before this in the dateTimePrevious property
        /// </summary>
        public DateTime DateTimePrevious { get; private set; }

        /// <summary>
        /// If the tile is empty, the responding plugin should deliver the next available timestamp after this in the dateTimeNext property
        /// </summary>
        public DateTime DateTimeNext { get; private set; }

        /// <summary>
        /// If the frame is a recorded frame the recordSeqNo is reurned here. If not a recorded frame, null should be returned
        /// </summary>
        public long? RecordSeqNo { get; private set; }

        /// <summary>
        /// If for any reason you are delivering video material that does not match the signature from the driver - the data for that signature should be delivered here. If you leave this as null - the driver will assume that you have delivered materiale that matches the signature that was passed to the browsemedia request method
        /// </summary>
        public Platform.Primitives.ReadOnlySharedBuffer Signature { get; private set; }
    }

    /// <summary>
    /// Each sequence should be expressed as an instance of this.
    /// </summary>
    public class DriverSequenceEntry
    {
        /// <summary>
        /// Exposes the start time of the sequence.
        /// </summary>
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Exposes the end time of the sequence.
        /// </summary>
        public DateTime EndTime { get; private set; }

        /// <summary>
        /// creates a new sequence
        /// </summary>
        public DriverSequenceEntry(DateTime startTime, DateTime endTime)
        {
            StartTime = startTime;
            EndTime = endTime;
        }

        /// <summary>
        /// Overrides the to string function in the object to be aware of the sequence.
        /// </summary>
        /// <returns>string representation of the object</returns>
        public override string ToString()
        {
            // The fixed invariant format puts day before month, so the output does not depend on
            // the current culture.
            return StartTime.ToString("dd/MM/yyyy HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) + " => " + EndTime.ToString("dd/MM/yyyy HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Used to sort a driversequence array
    /// </summary>
    public class DriverSequenceEntryComparer : System.Collections.Generic.IComparer<DriverSequenceEntry>
    {
        #region Implementation of IComparer<in DriverSequenceEntry>

        /// <summary>
        /// Compares two items by starttime
        /// </summary>
        /// <param name="x">item to compare</param>
        /// <param name="y">item to compare</param>
        /// <returns>positive integer if x is after y, 0 if x and y are on the same spot, and a negative integer if x comes before y</returns>
        public int Compare(DriverSequenceEntry x, DriverSequenceEntry y)
        {
            // Null entries throw rather than sorting first, so arrays holding nulls cannot be
            // sorted with this comparer.
            if (x == null)
                throw new ArgumentNullException(nameof(x));

            if (y == null)
                throw new ArgumentNullException(nameof(y));

            // Only StartTime is compared. Entries that start at the same time compare equal
            // whatever their EndTime.
            return x.StartTime.CompareTo(y.StartTime);
        }

        #endregion
    }

    /// <summary>
    /// Exception to thrown if any problem sending Ptz commands.
    /// </summary>
    [Serializable]
    public class DriverPtzException : Exception
    {
        public DriverPtzException()
        {
        }

        public DriverPtzException(string message) : base(message)
        {
        }

        public DriverPtzException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// The serialization constructor lets the exception cross remoting or AppDomain boundaries.
        /// </summary>
        protected DriverPtzException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception to be thrown if any problem sending preset commands.
    /// </summary>
    [Serializable]
    public class DriverPresetException : Exception
    {
        public DriverPresetException()
        {
        }

        public DriverPresetException(string message) : base(message)
        {
        }

        public DriverPresetException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// The serialization constructor lets the exception cross remoting or AppDomain boundaries.
        /// </summary>
        protected DriverPresetException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <inheritdoc />
    [Serializable]
    public class PresetNotFoundException: Exception
    {
        /// <inheritdoc />
        public PresetNotFoundException()
        {
        }

        /// <inheritdoc />
        public PresetNotFoundException(string message) : base(message)
        {
        }

        /// <inheritdoc />
        public PresetNotFoundException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <inheritdoc />
        protected PresetNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Used when there is a general problem communicating with a device on the network such as hosttimeout or host unreachable
    /// </summary>
    [Serializable]
    public class DeviceCommunicationException : Exception
    {
        public DeviceCommunicationException()
        {
        }

        public DeviceCommunicationException(string message) : base(message)
        {
        }

        public DeviceCommunicationException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// The serialization constructor lets the exception cross remoting or AppDomain boundaries.
        /// </summary>
        protected DeviceCommunicationException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Contains fields and metadata regarding device setup.
    /// </summary>
    public class DeviceSetupInfo : IDeviceSetupInfo
    {
        /// <summary>
        /// VMS identifier.
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Device specific address.
        /// </summary>
        public Definition.DeviceHwid Hwid { get; private set; }

        /// <summary>
        /// Device settings xml dump.
        /// </summary>
        public string SettingsXml { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceId">VMS identifier.</param>
        /// <param name="hwid">Device specific address.</param>
        /// <param name="settingsXml">Device settings xml dump.</param>
        public DeviceSetupInfo(Guid deviceId, Definition.DeviceHwid hwid, string settingsXml)
        {
            DeviceId = deviceId;
            Hwid = hwid;
            SettingsXml = settingsXml;
        }
    }

    /// <summary>
    /// Provides knowledge of a Driver Proxy event.
    /// </summary>
    public class DriverProxyEventArgs : EventArgs
    {
        /// <summary>
        /// The driver dll being used.
        /// </summary>
        public string DriverDllName { get; private set; }
        /// <summary>
        /// Driver proxy being used.
        /// </summary>
        public string ProxyServerName { get; private set; }
        /// <summary>
        /// Failing server.
        /// </summary>
        public string ServerName { get; private set; }
        /// <summary>
        /// Native error.
        /// </summary>
        public string NativeErrorMessage { get; private set; }
        /// <summary>
        /// Managed exception being handled.
        /// </summary>
        public string ManagedExceptionSummary { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public DriverProxyEventArgs(string driverDllName, string proxyServerName, string serverName, string nativeErrorMessage, string managedExceptionSummary)
        {
            DriverDllName = driverDllName;
            ProxyServerName = proxyServerName;
            ServerName = serverName;
            NativeErrorMessage = nativeErrorMessage;
            ManagedExceptionSummary= managedExceptionSummary;
        }
    }

    /// <summary>
    /// Well known IDs of PRIBEZO columns and plugins.
    /// </summary>
    public static class GlobalIDs
    {
        /// <summary>
        /// MediaColumnGuid
        /// </summary>
        public static readonly Guid MediaColumnGuid = new Guid("7EA9B53B-749E-420b-891B-43B238F6144E");
        /// <summary>
        /// RecordingSequenceGuid
        /// </summary>
        public static readonly Guid RecordingSequenceGuid = new Guid("8B742DF9-5BA1-49df-ACE1-66E54F5DC295");
        /// <summary>
        /// MotionSequenceGuid
        /// </summary>
        public static readonly Guid MotionSequenceGuid = new Guid("908D3E34-3510-4372-9E3F-20C53B92490A");
        /// <summary>
        /// MotionLevelGuid
        /// </summary>
        public static readonly Guid MotionLevelGuid = new Guid("A127BE95-B3ED-4F0B-999B-07EFE8D16F9F");
        /// <summary>
        /// SignatureColumnGuid
        /// </summary>
        public static readonly Guid SignatureColumnGuid = new Guid("F3F39289-0372-410D-8936-802B1E627567");
        /// <summary>
        /// All column IDs.
        /// </summary>
        public static System.Collections.ObjectModel.ReadOnlyCollection<Guid> AllColumnIds { get; } = new System.Collections.ObjectModel.ReadOnlyCollection<Guid>(new[]
        {
            MediaColumnGuid,
            RecordingSequenceGuid,
            MotionSequenceGuid,
            MotionLevelGuid,
            SignatureColumnGuid
        });

        /// <summary>
        /// GenericDewarpPluginGuid
        /// </summary>
        public static readonly Guid GenericDewarpPluginGuid = new Guid("3BE7B5D9-9413-4F4D-A06D-A7FE36BB2DA2");
        /// <summary>
        /// ImmerVisionPlugInGuid
        /// </summary>
        public static readonly Guid ImmerVisionPlugInGuid = new Guid("4807A4B7-6F6B-456E-A062-141586ED733C");
        /// <summary>
        /// 360 Lens plugins.
        /// </summary>
        public static System.Collections.ObjectModel.ReadOnlyCollection<Guid> ThreeSixtyLensPlugInGuids { get; } = new System.Collections.ObjectModel.ReadOnlyCollection<Guid>(new[]
        {
            GenericDewarpPluginGuid,
            ImmerVisionPlugInGuid
        });
    }

    /// <summary>
    /// Provides information for an event raised by the custom device driver.
    /// </summary>
    public class DriverEventArgs : EventArgs
    {
        /// <summary>
        /// Exposes the optional source ID.
        /// </summary>
        public Guid SourceId { get; private set; }

        /// <summary>
        /// Exposes the event Type guid.
        /// </summary>
        public Guid Type { get; set; }

        /// <summary>
        /// Exposes the optional event data.
        /// </summary>
        public object Data { get; private set; }

        /// <summary>
        /// Exposes the optional Metadata.
        /// </summary>
        public Rule.EventMetaDataCollection MetaData { get; private set; }

        /// <summary>
        /// True if the event is being delegated, i.e. forwarded from another device.
        /// </summary>
        public bool IsDelegatedEvent { get; private set; }

        /// <summary>
        /// Constructs a new instance of the DriverEventArgs class.
        /// </summary>
        /// <param name="sourceId">The source ID.</param>
        /// <param name="type">The event Type guid.</param>
        public DriverEventArgs(Guid sourceId, Guid type)
            : this(sourceId, type, false, null, null)
        {
        }

        /// <summary>
        /// Constructs a new instance of the DriverEventArgs class.
        /// </summary>
        /// <param name="sourceId">The source ID.</param>
        /// <param name="type">The event Type guid.</param>
        /// <param name="delegateEvent">True if the event is a delegated event, false otherwise.</param>
        public DriverEventArgs(Guid sourceId, Guid type, bool delegateEvent)
            : this(sourceId, type, delegateEvent, null, null)
        {
        }

        /// <summary>
        /// Constructs a new instance of the DriverEventArgs class.
        /// </summary>
        /// <param name="sourceId">The source ID.</param>
        /// <param name="type">The event Type guid.</param>
        /// <param name="delegateEvent">True if the event is a delegated event, false otherwise.</param>
        /// <param name="data">Event data.</param>
        public DriverEventArgs(Guid sourceId, Guid type, bool delegateEvent, object data)
            : this(sourceId, type, delegateEvent, data, null)
        {
        }

        /// <summary>
        /// Constructs a new instance of the DriverEventArgs class.
        /// </summary>
        /// <param name="sourceId">The source ID.</param>
        /// <param name="type">The event Type guid.</param>
        /// <param name="delegateEvent">True if the event is a delegated event, false otherwise.</param>
        /// <param name="value">Event data.</param>
        /// <param name="metaData">Event metadata.</param>
        public DriverEventArgs(Guid sourceId, Guid type, bool delegateEvent = false, object value = null, Rule.EventMetaDataCollection metaData = null)
        {
            SourceId = sourceId;
            Type = type;
            Data = value;

            // MetaData is never null after construction. A null argument is replaced with an empty
            // collection.
            if(metaData != null)
                MetaData = metaData;
            else
                MetaData = new Rule.EventMetaDataCollection();

            IsDelegatedEvent = delegateEvent;
        }
    }

    /// <summary>
    /// Holds stream information, if there was one, and exception, if it failed.
    /// </summary>
    public class StreamEventArgs : EventArgs
    {
        /// <summary>
        /// Exposes the StreamHwid.
        /// </summary>
        public Definition.StreamHwid Hwid { get; set; }

        /// <summary>
        /// Exposes the stream state
        /// </summary>
        public StreamState State { get; set; }

        /// <summary>
        /// Exposes the exception, or null, if the stream has started.
        /// </summary>
        public Exception Exception { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hwid">The StreamHwid.</param>
        /// <param name="state">The stream state</param>
        /// <param name="exception">The exception, or null.</param>
        public StreamEventArgs(Definition.StreamHwid hwid, StreamState state, Exception exception)
        {
            Hwid = hwid;
            State = state;
            Exception = exception;
        }
    }

    /// <summary>
    ///     Encapsulates the notion of relative PTZ moves, where the magnitude
    ///     of the move depends on how many times the command has been sent.
    /// </summary>
    /// <remarks>
    ///     Relative PTZ subclasses PtzArgs, which handles everything about PTZ.
    /// </remarks>
    [Serializable]
    public class PtzRelativeArgs : PtzArgs
    {
        /// <summary>
        ///     Constructs a new instance of the PtzRelativeArgs class.
        /// </summary>
        public PtzRelativeArgs()
        { }

        /// <summary>
        ///     Creates a motion vector of (Pan, Tilt) = (0, -1) or increments
        ///     the current Tilt property by -1, if the device exposes a compliant
        ///     Tilt property (Min value is less than Max value).
        /// </summary>
        public void MoveUp()
        {
            // Up is negative tilt. When TiltAvailable is false the value is set to -1 rather than
            // adjusted, so repeated calls do not add up.
            Tilt = TiltAvailable ? Tilt - 1 : -1;
        }

        /// <summary>
        ///     Creates a motion vector of (Pan, Tilt) = (0, +1) or increments
        ///     the current Tilt property by +1, if the device exposes a compliant
        ///     Tilt property (Min value is less than Max value).
        /// </summary>
        public void MoveDown()
        {
            // Down is positive tilt, and the same reset-or-adjust rule applies as in MoveUp.
            Tilt = TiltAvailable ? Tilt + 1 : 1;
        }

        /// <summary>
        ///     Creates a motion vector of (Pan, Tilt) = (-1, 0) or increments
        ///     the current Pan property by -1, if the device exposes a compliant
        ///     Pan property (Min value is less than Max value).
        /// </summary>
        public void MoveLeft()
        {
            // Left is negative pan. When pan is unavailable it becomes -1 outright.
            Pan = PanAvailable ? Pan - 1 : -1;
        }

        /// <summary>
        ///     Creates a motion vector of (Pan, Tilt) = (+1, 0) or increments
        ///     the current Pan property by +1, if the device exposes a compliant
        ///     Pan property (Min value is less than Max value).
        /// </summary>
        public void MoveRight()
        {
            Pan = PanAvailable ? Pan + 1 : 1;
        }

        /// <summary>
        ///     Creates a motion vector of (Pan, Tilt) = (-1, -1) or decrements
        ///     both the Pan and Tilt properties by -1, depending on whether or
        ///     not these properties are available.
        /// </summary>
        public void MoveUpLeft()
        {
            // The diagonals combine the two single-axis moves, so each axis follows its own
            // availability rule.
            MoveUp();
            MoveLeft();
        }

        /// <summary>
        ///     Creates a motion vector of (Pan, Tilt) = (+1, -1) or increments
        ///     the Pan property by +1 and decrements the Tilt property by -1,
        ///     depending on whether or not these properties are available.
        /// </summary>
        public void MoveUpRight()
        {
            MoveUp();
            MoveRight();
        }

        /// <summary>
        ///     Creates a motion vector of (Pan, Tilt) = (-1, +1) or decrements
        ///     the Pan property by -1 and increments the Tilt property by +1,
        ///     depending on whether or not these properties are available.
        /// </summary>
        public void MoveDownLeft()
        {
            MoveDown();
            MoveLeft();
        }

        /// <summary>
        ///     Creates a motion vector of (Pan, Tilt) = (+1, +1) or increments
        ///     both the Pan and Tilt properties by +1, depending on whether or
        ///     not these properties are available.
        /// </summary>
        public void MoveDownRight()
        {
            MoveDown();
            MoveRight();
        }

        /// <summary>
        ///     Creates a zoom motion of +1 or increments
        ///     the Zoom property by +1, depending on whether or not the
        ///     function is available.
        /// </summary>
        public void MoveZoomIn()
        {
            // When zoom is available the step is added to the current value. For example, Zoom 2
            // becomes 3.
            Zoom = ZoomAvailable ? Zoom + 1 : 1;
        }

        /// <summary>
        ///     Creates a zoom motion of -1 or increments
        ///     the Zoom property by -1, depending on whether or not the
        ///     function is available.
        /// </summary>
        public void MoveZoomOut()
        {
            Zoom = ZoomAvailable ? Zoom - 1 : -1;
        }
    }
    /// <summary>
    ///     Encapsulates a named double value for PTZ.
    /// </summary>
    [Serializable]
    public class PtzPairDouble: IPtzName
    {
        /// <summary>
        ///     Constructs a new PtzPair instance.
        /// </summary>
        public PtzPairDouble()
        { }
        /// <summary>
        ///     Constructs a new PtzPair instance.
        /// </summary>
        /// <param name="name"> field to be set with the new object. </param>
        /// <param name="value"> field to be set with the new object. </param>
        public PtzPairDouble(string name,
                              double value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        ///     GetSet Name field.
        /// </summary>
        [System.Xml.Serialization.XmlElement("name")]
        public string Name { get; set; }

        /// <summary>
        ///     GetSet Value field.
        /// </summary>
        [System.Xml.Serialization.XmlElement("value")]
        public double Value { get; set; }
    }
    /// <summary>
    /// The same name and value shape as PtzPairDouble. Both serialize to "name" and "value"
    /// elements for XmlSerializer.
    /// </summary>
    [Serializable]
    public class PtzPairBoolean: IPtzName
    {
        private string _name;
        /// <summary>
        ///     Constructs a new PtzPair instance.
        /// </summary>
        public PtzPairBoolean() {}
        /// <summary>
        ///     Constructs a new PtzPair instance.
        /// </summary>
        /// <param name="name"> field to be set with the new object. </param>
        /// <param name="value"> field to be set with the new object. </param>
        public PtzPairBoolean(string name,
                              bool value)
        {
            _name = name;
            Value = value;
        }

        /// <summary>
        ///     GetSet Name field.
        /// </summary>
        [System.Xml.Serialization.XmlElement("name")]
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        ///     GetSet Value field.
        /// </summary>
        [System.Xml.Serialization.XmlElement("value")]
        public bool Value { get; set; }
    }
}
