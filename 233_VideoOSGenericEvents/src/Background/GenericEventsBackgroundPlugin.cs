using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Platform;
using VideoOS.Platform.Background;

namespace VideoOS.Generic.Events.Background
{
    /// <summary>
    /// This class implements the background plugin for the GenericEvents DRARIVEL plugin.
    /// It triggered events with the Generic Event ID group.
    /// </summary>
    public class GenericEventsBackgroundPlugin : BackgroundPlugin
    {
        private class ThreadContext
        {
            public Server Server { get; set; }
            public bool Terminated { get; set; }
        }

        public GenericEventsBackgroundPlugin()
        {
        }

        public override Guid Id
        {
            get { return GenericEventsDefinition.GenericEventsBackgroundPlugin; }
        }

        public override string Name
        {
            get { return "GenericEvents BackgroundPlugin"; }
        }

        private bool _firstRun = true;
        private ThreadContext _lastThreadContext;

        /// <summary>
        /// This method will be called when Environment creation complete and thread creation initialization is done.
        /// </summary>
        public override void Init()
        {
            // Stops any earlier worker and server, so repeated Init calls leave only one server
            // running.
            Close();

            Thread t = new Thread(new ParameterizedThreadStart(Run));
            ThreadContext context = new ThreadContext();
            context.Server = null;
            context.Terminated = false;
            t.Start(context);
            // The context is published after Start, so a Close in that short window does not reach
            // the new thread.
            _lastThreadContext = context;
        }

        private void Run(object o)
        {
            try
            {
                ThreadContext context = (ThreadContext)o;

                // Only the first thread of this plugin instance waits the extra 3 seconds. The
                // wait is checked every 100 ms so Close can interrupt it.
                if (_firstRun)
                {
                    _firstRun = false;

                    // Let other systems settle down before retrieving the settings for the first time.
                    for (int i = 0; i < 30; ++i)
                    {
                        if (context.Terminated) return;
                        Thread.Sleep(100);
                    }
                }

                // Loop until settings are retrieved from the management server
                List<DataSourceEntry> settings = null;
                // Retries every second until settings load or Close is called. Close can only set
                // Terminated, because Server is still null at this point.
                while (settings == null && !context.Terminated)
                {
                    settings = LoadSettings();
                    if (settings == null)
                    {
                        // Try again later...
                        for (int i = 0; i < 10; ++i)
                        {
                            if (context.Terminated) return;
                            Thread.Sleep(100);
                        }
                    }
                }

                lock (context)
                {
                    if (context.Terminated) return;
                    context.Server = new Server();
                    // Any exception in loading or startup is swallowed, so the thread just ends
                    // without a server.
                    context.Server.Start(settings);
                }
            }
            catch (Exception)
            {
            }
        }

        private List<DataSourceEntry> LoadSettings()
        {
            XmlNode loadedSettings = LoadSettingsXml(GenericEventsDefinition.GenericEventsToolsOptionsPluginId);
            if (loadedSettings == null)
            {
                Trace.WriteLine("MiGV: No contact to management server. Trying again later...");
                return null;
            }

            string dataSources = loadedSettings.OuterXml;
            // An empty XML string falls back to the built-in DataSourceEntries list.
            if (string.IsNullOrEmpty(dataSources))
            {
                Trace.WriteLine("MiGV: No data sources XML. Using factory defaults.");
                return DataSourceEntries.List;
            }

            Trace.WriteLine("MiGV: Data sources XML: " + dataSources);
            XmlSerializer ser = new XmlSerializer(DataSourceEntries.List.GetType());
            StringReader reader = new StringReader(dataSources);
            return (List<DataSourceEntry>)ser.Deserialize(reader);
        }

        /// <summary>
        /// Called when Environment is closing - should stop all activity
        /// </summary>
        public override void Close()
        {
            ThreadContext context = _lastThreadContext;
            if (context != null)
            {
                lock (context)
                {
                    context.Terminated = true;
                    Server server = context.Server;
                    if (server != null)
                    {
                        context.Server = null;
                        server.Stop();
                    }
                }
            }
        }


        /// <summary>
        /// This property lets the background plugin run in the Recording server
        /// </summary>
        public override List<EnvironmentType> TargetEnvironments
        {
            // Loaded only in the server (service) environment.
            get { return new List<EnvironmentType> { EnvironmentType.Service }; }
        }
    }
}
