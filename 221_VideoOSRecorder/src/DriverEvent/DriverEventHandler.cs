/*
 * Loads per-driver event parser factories from driver definitions and turns incoming event data
 * into calls on recorder hardware or devices. RegisterDriverEventParsers creates factory classes
 * from driver assemblies and files them by driver id and notification type. CreateTcpParser and
 * CreateSmtpParser later look up a factory by the same id and ask it for a fresh parser.
 * ProcessEventData resolves a source type and id to a hardware or device object and hands it the
 * event XML fragment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Definition.Schema;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder.DriverEvent
{
    internal sealed class DriverEventHandler: IEventParserFactory, IEventDataLookupProcessor
    {
        private Recorder recorder;

        /// <summary>
        /// Factories keyed by driver id, at most one per driver and notification type; each
        /// dictionary is guarded by locking itself.
        /// </summary>
        private Dictionary<Guid, IDriverEventParserFactory> tcpParserFactories = new Dictionary<Guid, IDriverEventParserFactory>();
        private Dictionary<Guid, IDriverEventParserFactory> smtpParserFactories = new Dictionary<Guid, IDriverEventParserFactory>();
        /// <summary>
        /// One lock object per driver id, so two registrations for the same driver run one after
        /// the other while different drivers load in parallel; this dictionary is locked only while
        /// an entry is looked up or added.
        /// </summary>
        private Dictionary<Guid, object> factoryLoaderLocks = new Dictionary<Guid, object>();

        public DriverEventHandler(Recorder recorder)
        {
           this.recorder = recorder;
        }

        /// <summary>
        /// Loads the tcp and smtp event parser factories declared in the driver definition.
        /// </summary>
        public void RegisterDriverEventParsers(MainDefinition mainDefinition)
        {
            Guid driverId = new Guid(mainDefinition.Base.driver.id);

            object locker;
            lock (factoryLoaderLocks)
            {
                if (!factoryLoaderLocks.TryGetValue(driverId, out locker))
                {
                    locker = new object();
                    factoryLoaderLocks.Add(driverId, locker);
                }
            }
            lock (locker)
            {
                if (mainDefinition.Base.hardware.eventparsers != null)
                {
                    foreach (eventparserType eventparser in mainDefinition.Base.hardware.eventparsers)
                    {
                        // A continue inside this switch continues the foreach. Types whose factory
                        // is already registered for this driver, and alert or poll parsers, are
                        // skipped before any assembly is loaded.
                        switch (eventparser.notificationtype)
                        {
                            case notificationtype.tcp:
                                lock (tcpParserFactories)
                                {
                                    if (tcpParserFactories.ContainsKey(driverId))
                                    {
                                        continue;
                                    }
                                }
                                break;
                            case notificationtype.smtp:
                                lock (smtpParserFactories)
                                {
                                    if (smtpParserFactories.ContainsKey(driverId))
                                    {
                                        continue;
                                    }
                                }
                                break;
                            case notificationtype.alert:
                                // no support for alerts
                                continue;
                            case notificationtype.poll:
                                // no support for polling
                                continue;
                        }
                        // An entry without implementation details is logged and skipped; later
                        // entries still load.
                        if (eventparser.implementation == null)
                        {
                            Recorder.Instance.Logger.LogError("Driver event parser does not have any implementation details. SchemaId: {SchemaId}; NotificationType: {NotificationType}",
                                driverId, eventparser.notificationtype);
                            continue;
                        }
                        string driverDirectory = RecorderConfig.Instance.Files.DriversDirectory;
                        string assemblyPath = Path.Combine(driverDirectory, eventparser.implementation.assemblyfilename);
                        string typeName = eventparser.implementation.assemblyclassname;
                        // A given tag becomes a path under the drivers directory and is the single
                        // constructor argument of the factory class.
                        string tag = "";
                        if (eventparser.implementation.tag.Length > 0)
                        {
                            tag = Path.Combine(driverDirectory, eventparser.implementation.tag);
                        }
                        // Loads the assembly from the drivers directory and creates the named
                        // type, ignoring the case of its name, through a public instance
                        // constructor that takes the tag string. Load or constructor errors are
                        // not caught here and reach the caller.
                        ObjectHandle objecthandle = Activator.CreateInstanceFrom(assemblyPath, typeName, true, BindingFlags.Instance | BindingFlags.Public, null, new object[] { tag }, null, null);
                        
                        // A type that does not implement IDriverEventParserFactory is logged and
                        // skipped instead of throwing.
                        IDriverEventParserFactory driverEventParserFactory = objecthandle.Unwrap() as IDriverEventParserFactory;
                        if (driverEventParserFactory == null)
                        {
                            Recorder.Instance.Logger.LogError("Failed to load driver event parser. SchemaId: {SchemaId}; NotificationType: {NotificationType}",
                                driverId, eventparser.notificationtype);
                            continue;
                        }
                        switch (eventparser.notificationtype)
                        {
                            case notificationtype.tcp:
                                lock (tcpParserFactories)
                                {
                                    // Stored under the driver id; later CreateTcpParser calls with
                                    // that id use this factory.
                                    tcpParserFactories[driverId] = driverEventParserFactory;
                                }
                                break;
                            case notificationtype.smtp:
                                lock (smtpParserFactories)
                                {
                                    smtpParserFactories[driverId] = driverEventParserFactory;
                                }
                                break;
                            case notificationtype.alert:
                            case notificationtype.poll:
                            default:
                                break;
                        }
                    }
                }
            }
        }
        public IDriverEventParser CreateTcpParser(Guid driverId)
        {
            return CreateParser(tcpParserFactories, driverId);
        }

        /// <summary>
        /// Creates an SMTP event parser (of camera event mails) for the driver identified by driverId.
        /// </summary>
        public IDriverEventParser CreateSmtpParser(Guid driverId)
        {
            return CreateParser(smtpParserFactories, driverId);
        }

        /// <summary>
        /// Looks up the factory under the dictionary's lock but calls CreateInstance outside it.
        /// Returns null when no factory is registered for the id or the factory returns null, which
        /// AlertSession treats as no parser.
        /// </summary>
        private static IDriverEventParser CreateParser(Dictionary<Guid, IDriverEventParserFactory> parserFactories, Guid driverId)
        {
             IDriverEventParserFactory driverEventParserFactory = null;
            lock (parserFactories)
            {
                if (!parserFactories.TryGetValue(driverId, out driverEventParserFactory))
                {
                    driverEventParserFactory = null;
                }
            }
            if (driverEventParserFactory == null)
            {
                return null;
            }
            IDriverEventParser parser = driverEventParserFactory.CreateInstance();
            if (parser == null)
            {
                return null;
            }
            return parser;
        }

        /// <summary>
        /// Only the strings Hardware and Device are recognised; anything else gives null. The id
        /// must be a GUID string, or the Guid constructor throws FormatException. Hardware that
        /// does not implement IEventDataProcessor also yields null through the as cast.
        /// </summary>
        private IEventDataProcessor FindEventSource(string sourceType, string sourceId)
        {
            switch (sourceType)
            {
                case "Hardware":
                    System.Guid hardwareId = new Guid(sourceId);
                    IHardware hardware = recorder.Engine.DriverManager.GetHardware(hardwareId);
                    return hardware as IEventDataProcessor;
                case "Device":
                    System.Guid deviceId = new Guid(sourceId);
                    Device device = recorder.Engine.DriverManager.GetDeviceInstance(deviceId);
                    return device;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Events for unknown sources are dropped silently. A source that throws
        /// NotSupportedException is treated as not handling events; other exceptions reach the
        /// caller.
        /// </summary>
        public void ProcessEventData(string sourceType, string sourceId, string eventXmlFragment)
        {
            // Find object to pass on event to
            IEventDataProcessor eventSource = FindEventSource(sourceType, sourceId);
            if (eventSource == null)
            {
                return;
            }

            // Pass event to Driver
            try
            {
                eventSource.ProcessEventData(eventXmlFragment);
            }
            catch (NotSupportedException)
            {
            }
        }

    }
}
