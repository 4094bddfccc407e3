// Stand-in for the native NmToolkit engine, the C++ media toolkit that VideoOS.Toolkit wraps
// (sources, decoding, export writing). That engine cannot be had, so this plain stand-in keeps only
// what the managed wrappers call. No recording server and no decoder are here: a source or audio
// toolkit never connects and hands out no records, and an export or its size estimate answers not
// connected. The native objects are managed objects here; a pointer to one is its GCHandle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace NmToolkit
{
    // The engine's interfaces as the managed wrappers see them: opaque native objects.
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImToolkit { private long _dummy; }
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImSourceToolkit { private long _dummy; }
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImPlaybackSourceToolkit { private long _dummy; }
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImExportToolkit { private long _dummy; }
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImDictionaryToolkit { private long _dummy; }
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImServiceToolkit { private long _dummy; }
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImData { private long _dummy; }
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImMediaData { private long _dummy; }
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImImage { private long _dummy; }
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImMediaDataVector { private long _dummy; }
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImEventData { private long _dummy; }
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImSearchData { private long _dummy; }

    /// <summary>What a configuration's toolkit element asks for (its type attribute).</summary>
    public enum ToolkitKind { Source, Dictionary, Export, Audio, Service }

    public enum DataKind { Media, Image, Vector }

    public enum Status { Ok, NoData, Timeout, NotConnected, Cancelled }

    /// <summary>Audio toolkit states reported to the state callback.</summary>
    public enum AudioState { Connected, Disconnected }

    public static unsafe partial class Engine
    {
        public static bool CoreToolkitsLoaded { get; private set; }

        public static void LoadCoreToolkits()
        {
            CoreToolkitsLoaded = true;
        }

        #region Toolkits

        /// <summary>Returns null, with the reason in error, when the configuration names no known toolkit.</summary>
        public static ImToolkit* CreateToolkit(string configurationXml, out string error)
        {
            error = null;
            XElement root;
            try
            {
                root = XElement.Parse(configurationXml ?? "");
            }
            catch (System.Xml.XmlException ex)
            {
                error = "Invalid toolkit configuration: " + ex.Message;
                return null;
            }

            ToolkitKind kind;
            switch (root.Name.LocalName == "toolkit" ? (string)root.Attribute("type") : null)
            {
                case "source": kind = ToolkitKind.Source; break;
                case "generic": kind = ToolkitKind.Dictionary; break;
                case "export": kind = ToolkitKind.Export; break;
                case "audio": kind = ToolkitKind.Audio; break;
                case "service": kind = ToolkitKind.Service; break;
                default:
                    error = "Unknown toolkit type in configuration";
                    return null;
            }
            return (ImToolkit*)GCHandle.ToIntPtr(GCHandle.Alloc(new ToolkitState(kind, root)));
        }

        public static ToolkitKind GetKind(ImToolkit* toolkit) => Get<ToolkitState>(toolkit).Kind;

        public static void ReleaseToolkit(ImToolkit* toolkit)
        {
            if (toolkit == null)
            {
                return;
            }
            GCHandle.FromIntPtr((IntPtr)toolkit).Free();
        }

        /// <summary>
        /// Sets every configuration value whose update key is key: an attribute X beside
        /// X_update_key="key", or the text of an element with update_key="key".
        /// </summary>
        public static void UpdateConfiguration(ImToolkit* toolkit, string key, string value)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                foreach (var element in state.Config.DescendantsAndSelf())
                {
                    foreach (var attribute in element.Attributes().Where(a => a.Value == key).ToList())
                    {
                        string name = attribute.Name.LocalName;
                        if (name == "update_key")
                        {
                            element.Value = value;
                        }
                        else if (name.EndsWith("_update_key", StringComparison.Ordinal))
                        {
                            element.SetAttributeValue(name.Substring(0, name.Length - "_update_key".Length), value);
                        }
                    }
                }
            }
        }

        #endregion

        #region Sources

        // There is no recording server to connect to, so a source stays not connected.

        public static Status Connect(ImSourceToolkit* toolkit, IEnumerable<string> requestedProperties, out List<string> availableProperties)
        {
            availableProperties = null;
            return Status.NotConnected;
        }

        public static void Disconnect(ImSourceToolkit* toolkit)
        {
        }

        /// <summary>Stopping a stream always succeeds; starting one needs a connection.</summary>
        public static Status SetLive(ImSourceToolkit* toolkit, bool start) => start ? Status.NotConnected : Status.Ok;

        public static Status GetLiveData(ImSourceToolkit* toolkit, TimeSpan timeout, out ImData* data)
        {
            data = null;
            return Status.NotConnected;
        }

        public static Status MoveTo(ImPlaybackSourceToolkit* toolkit, DateTime time) => Status.NotConnected;

        public static Status Move(ImPlaybackSourceToolkit* toolkit, int steps) => Status.NotConnected;

        public static Status GetData(ImPlaybackSourceToolkit* toolkit, out ImData* data)
        {
            data = null;
            return Status.NotConnected;
        }

        #endregion

        #region Dictionary, export and audio toolkits

        public static bool AddEntry(ImDictionaryToolkit* toolkit, string name, string configurationXml)
        {
            var entries = Get<ToolkitState>(toolkit).Entries;
            lock (entries)
            {
                if (name == null || entries.ContainsKey(name))
                {
                    return false;
                }
                entries.Add(name, configurationXml);
                return true;
            }
        }

        public static bool RemoveEntry(ImDictionaryToolkit* toolkit, string name)
        {
            var entries = Get<ToolkitState>(toolkit).Entries;
            lock (entries)
            {
                return name != null && entries.Remove(name);
            }
        }

        /// <summary>There is no recording server to export from, so an export that is not cancelled is not connected.</summary>
        public static Status Export(ImExportToolkit* toolkit)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                return state.Cancelled ? Status.Cancelled : Status.NotConnected;
            }
        }

        /// <summary>As <see cref="Export"/>: no size is estimated without a recording server.</summary>
        public static Status EstimateSize(ImExportToolkit* toolkit, out ulong size)
        {
            size = 0;
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                return state.Cancelled ? Status.Cancelled : Status.NotConnected;
            }
        }

        public static void CancelExport(ImExportToolkit* toolkit)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                state.Cancelled = true;
            }
        }

        /// <summary>No export runs, so none progresses.</summary>
        public static int GetProgress(ImExportToolkit* toolkit) => 0;

        public static void SetAudioStateCallback(ImToolkit* toolkit, Action<AudioState> callback)
        {
            Get<ToolkitState>(toolkit).AudioStateChanged = callback;
        }

        /// <summary>There is no server to take audio from, so an audio toolkit reports Disconnected.</summary>
        public static void ConnectAudio(ImToolkit* toolkit, bool connect)
        {
            Get<ToolkitState>(toolkit).AudioStateChanged?.Invoke(AudioState.Disconnected);
        }

        public static Status PlayAudio(ImToolkit* toolkit, DateTime? from, double speed) => Status.NotConnected;

        #endregion

        #region Data

        // No source connects, so the engine hands out no record that these could be asked of.

        public static DataKind GetDataKind(ImData* data) => throw NoRecord();

        public static DateTime GetBeginTime(ImData* data) => throw NoRecord();

        public static DateTime GetEndTime(ImData* data) => throw NoRecord();

        public static object GetProperty(ImData* data, string name) => throw NoRecord();

        public static byte[] GetBody(ImMediaData* data) => throw NoRecord();

        public static IntPtr GetBodyPointer(ImMediaData* data, out ulong length) => throw NoRecord();

        public static int GetWidth(ImImage* data) => throw NoRecord();

        public static int GetHeight(ImImage* data) => throw NoRecord();

        public static int GetBytesPerPixel(ImImage* data) => throw NoRecord();

        public static ImData*[] GetVector(ImMediaDataVector* data) => throw NoRecord();

        /// <summary>Only a disposed record's null pointer ever reaches this.</summary>
        public static void ReleaseData(ImData* data)
        {
            if (data != null)
            {
                throw NoRecord();
            }
        }

        private static ArgumentException NoRecord() => new ArgumentException("The toolkit engine has handed out no record.");

        #endregion

        private static T Get<T>(void* pointer) where T : class
        {
            if (pointer == null)
            {
                throw new ArgumentNullException(nameof(pointer));
            }
            return (T)GCHandle.FromIntPtr((IntPtr)pointer).Target;
        }

        private sealed class ToolkitState
        {
            internal readonly ToolkitKind Kind;
            internal readonly XElement Config;
            internal readonly Dictionary<string, string> Entries = new Dictionary<string, string>();
            internal bool Cancelled;
            internal Action<AudioState> AudioStateChanged;

            internal ToolkitState(ToolkitKind kind, XElement config)
            {
                Kind = kind;
                Config = config;
            }
        }
    }
}
