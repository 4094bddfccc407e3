// Stand-in for the native NmToolkit engine, the C++ media toolkit that VideoOS.Toolkit wraps
// (sources, decoding, export writing). That engine cannot be had, so this plain stand-in keeps only
// what the managed wrappers call. It decodes and writes nothing: a source hands out empty frames of
// the size its configuration asks for, an export finds nothing to write and an audio toolkit plays
// no sound. The native objects are managed objects here; a pointer to one is its GCHandle.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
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

    public static unsafe class Engine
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
            var handle = GCHandle.FromIntPtr((IntPtr)toolkit);
            ((ToolkitState)handle.Target).Close();
            handle.Free();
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

        public static Status Connect(ImSourceToolkit* toolkit, IEnumerable<string> requestedProperties, out List<string> availableProperties)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                state.Connected = true;
            }
            // The stand-in attaches no record properties to its frames.
            availableProperties = new List<string>();
            return Status.Ok;
        }

        public static void Disconnect(ImSourceToolkit* toolkit)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                state.Connected = false;
                state.Live = false;
                state.Position = null;
                Monitor.PulseAll(state);
            }
        }

        /// <summary>A started live stream hands out one empty frame, then waits like a camera that sends nothing more.</summary>
        public static Status SetLive(ImSourceToolkit* toolkit, bool start)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                if (start && !state.Connected)
                {
                    return Status.NotConnected;
                }
                state.Live = start;
                state.InitialFrameSent = false;
                Monitor.PulseAll(state);
                return Status.Ok;
            }
        }

        public static Status GetLiveData(ImSourceToolkit* toolkit, TimeSpan timeout, out ImData* data)
        {
            data = null;
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                if (!state.Connected)
                {
                    return Status.NotConnected;
                }
                if (state.Live && !state.InitialFrameSent)
                {
                    state.InitialFrameSent = true;
                    data = NewData(state.CreateFrame(DateTime.UtcNow));
                    return Status.Ok;
                }
                // Disconnecting, or stopping the stream, ends the wait early.
                Monitor.Wait(state, timeout);
                return state.Connected ? Status.Timeout : Status.NotConnected;
            }
        }

        /// <summary>Nothing is recorded, so the only frame a playback source has is the empty one at the time it was moved to.</summary>
        public static Status MoveTo(ImPlaybackSourceToolkit* toolkit, DateTime time)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                if (!state.Connected)
                {
                    return Status.NotConnected;
                }
                state.Position = time;
                return Status.Ok;
            }
        }

        /// <summary>steps 0 keeps the current frame (first or last); any other step finds nothing.</summary>
        public static Status Move(ImPlaybackSourceToolkit* toolkit, int steps)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                if (!state.Connected)
                {
                    return Status.NotConnected;
                }
                return state.Position.HasValue && steps == 0 ? Status.Ok : Status.NoData;
            }
        }

        public static Status GetData(ImPlaybackSourceToolkit* toolkit, out ImData* data)
        {
            data = null;
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                if (!state.Connected)
                {
                    return Status.NotConnected;
                }
                if (!state.Position.HasValue)
                {
                    return Status.NoData;
                }
                data = NewData(state.CreateFrame(state.Position.Value));
                return Status.Ok;
            }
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

        /// <summary>There is no media to write, so every export that is not cancelled ends empty.</summary>
        public static Status Export(ImExportToolkit* toolkit)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                state.Progress = 100;
                return state.Cancelled ? Status.Cancelled : Status.NoData;
            }
        }

        /// <summary>Nothing would be written, so the estimate is 0 bytes.</summary>
        public static Status EstimateSize(ImExportToolkit* toolkit, out ulong size)
        {
            size = 0;
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                return state.Cancelled ? Status.Cancelled : Status.Ok;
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

        public static int GetProgress(ImExportToolkit* toolkit)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                return state.Progress;
            }
        }

        public static void SetAudioStateCallback(ImToolkit* toolkit, Action<AudioState> callback)
        {
            Get<ToolkitState>(toolkit).AudioStateChanged = callback;
        }

        /// <summary>Connecting an audio toolkit reports Connected; it then plays nothing.</summary>
        public static void ConnectAudio(ImToolkit* toolkit, bool connect)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                state.Connected = connect;
            }
            state.AudioStateChanged?.Invoke(connect ? AudioState.Connected : AudioState.Disconnected);
        }

        /// <summary>Plays live when from is null, else from that time; speed 0 pauses. No audio is decoded.</summary>
        public static Status PlayAudio(ImToolkit* toolkit, DateTime? from, double speed)
        {
            var state = Get<ToolkitState>(toolkit);
            lock (state)
            {
                return state.Connected ? Status.Ok : Status.NotConnected;
            }
        }

        #endregion

        #region Data

        public static DataKind GetDataKind(ImData* data) => Get<Frame>(data).Kind;

        public static DateTime GetBeginTime(ImData* data) => Get<Frame>(data).Time;

        public static DateTime GetEndTime(ImData* data) => Get<Frame>(data).Time;

        /// <summary>The value of a record property (DateTime, bool, long, string or byte[]), or null.</summary>
        public static object GetProperty(ImData* data, string name)
        {
            Get<Frame>(data).Properties.TryGetValue(name ?? "", out object value);
            return value;
        }

        public static byte[] GetBody(ImMediaData* data) => (byte[])Get<Frame>(data).Body.Clone();

        /// <summary>The body stays pinned, and the pointer valid, until the data is released.</summary>
        public static IntPtr GetBodyPointer(ImMediaData* data, out ulong length)
        {
            var frame = Get<Frame>(data);
            length = (ulong)frame.Body.Length;
            return frame.Pin();
        }

        public static int GetWidth(ImImage* data) => Get<Frame>(data).Width;

        public static int GetHeight(ImImage* data) => Get<Frame>(data).Height;

        public static int GetBytesPerPixel(ImImage* data) => Frame.BytesPerPixel;

        /// <summary>The stand-in hands out single records only, so no record holds others.</summary>
        public static ImData*[] GetVector(ImMediaDataVector* data) => new ImData*[0];

        public static void ReleaseData(ImData* data)
        {
            if (data == null)
            {
                return;
            }
            var handle = GCHandle.FromIntPtr((IntPtr)data);
            ((Frame)handle.Target).Unpin();
            handle.Free();
        }

        #endregion

        private static T Get<T>(void* pointer) where T : class
        {
            if (pointer == null)
            {
                throw new ArgumentNullException(nameof(pointer));
            }
            return (T)GCHandle.FromIntPtr((IntPtr)pointer).Target;
        }

        private static ImData* NewData(Frame frame) => (ImData*)GCHandle.ToIntPtr(GCHandle.Alloc(frame));

        private sealed class ToolkitState
        {
            internal readonly ToolkitKind Kind;
            internal readonly XElement Config;
            internal readonly Dictionary<string, string> Entries = new Dictionary<string, string>();
            internal bool Connected;
            internal bool Live;
            internal bool InitialFrameSent;
            internal DateTime? Position;
            internal int Progress;
            internal bool Cancelled;
            internal Action<AudioState> AudioStateChanged;

            internal ToolkitState(ToolkitKind kind, XElement config)
            {
                Kind = kind;
                Config = config;
            }

            internal void Close()
            {
                lock (this)
                {
                    Connected = false;
                    Live = false;
                    Monitor.PulseAll(this);
                }
            }

            /// <summary>
            /// A decoding configuration gets a black image of the size it asks for (a resize
            /// element's width and height, else the decoder's target resolution); a JPEG, raw or
            /// audio configuration gets an empty body.
            /// </summary>
            internal Frame CreateFrame(DateTime time)
            {
                var elements = Config.DescendantsAndSelf().ToList();
                bool decodes = elements.Any(e => e.Name.LocalName.EndsWith("video_decoder", StringComparison.Ordinal));
                if (!decodes || elements.Any(e => e.Name.LocalName == "jpeg_encoder"))
                {
                    return new Frame(DataKind.Media, time, 0, 0);
                }

                int width = 0, height = 0;
                var resize = elements.FirstOrDefault(e => Size(e, "width") > 0 && Size(e, "height") > 0);
                if (resize != null)
                {
                    width = Size(resize, "width");
                    height = Size(resize, "height");
                }
                else
                {
                    var decoder = elements.First(e => e.Name.LocalName.EndsWith("video_decoder", StringComparison.Ordinal));
                    width = Math.Max(0, Size(decoder, "target_resolution_width"));
                    height = Math.Max(0, Size(decoder, "target_resolution_height"));
                }
                return new Frame(DataKind.Image, time, width, height);
            }

            private static int Size(XElement element, string attribute)
            {
                int.TryParse((string)element.Attribute(attribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value);
                return value;
            }
        }

        private sealed class Frame
        {
            internal const int BytesPerPixel = 4;
            internal readonly DataKind Kind;
            internal readonly DateTime Time;
            internal readonly int Width;
            internal readonly int Height;
            internal readonly byte[] Body;
            internal readonly Dictionary<string, object> Properties = new Dictionary<string, object>();
            private GCHandle _pin;

            internal Frame(DataKind kind, DateTime time, int width, int height)
            {
                Kind = kind;
                Time = time;
                Width = width;
                Height = height;
                Body = new byte[width * height * BytesPerPixel];
            }

            internal IntPtr Pin()
            {
                if (!_pin.IsAllocated)
                {
                    _pin = GCHandle.Alloc(Body, GCHandleType.Pinned);
                }
                return _pin.AddrOfPinnedObject();
            }

            internal void Unpin()
            {
                if (_pin.IsAllocated)
                {
                    _pin.Free();
                }
            }
        }
    }
}
