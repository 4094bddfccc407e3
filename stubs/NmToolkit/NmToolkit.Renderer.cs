// Stand-in for the renderer of the native NmToolkit engine, which decodes the sources of a video
// tile onto Direct3D9 surfaces. Neither that engine, nor a graphics device, nor a recording server
// is here: a source added to the renderer never connects (its state callback reports
// NotConnected), and no frame, surface, diagnostics key or current image is ever handed out.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace NmToolkit
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass] public struct ImRendererToolkit { private long _dummy; }

    public static unsafe partial class Engine
    {
        #region Renderer

        public static ImRendererToolkit* CreateRenderer(Action<int, Status> sourceStateCallback)
        {
            return (ImRendererToolkit*)GCHandle.ToIntPtr(GCHandle.Alloc(new RendererState(sourceStateCallback)));
        }

        public static void ReleaseRenderer(ImRendererToolkit* renderer)
        {
            if (renderer != null)
            {
                GCHandle.FromIntPtr((IntPtr)renderer).Free();
            }
        }

        /// <summary>Returns -1, with the reason in error, when the configuration is not XML.</summary>
        public static int AddRendererSource(ImRendererToolkit* renderer, string configurationXml, out string error)
        {
            error = null;
            try
            {
                XElement.Parse(configurationXml ?? "");
            }
            catch (System.Xml.XmlException ex)
            {
                error = "Invalid source configuration: " + ex.Message;
                return -1;
            }
            var state = Get<RendererState>(renderer);
            lock (state)
            {
                int sourceId = ++state.LastSourceId;
                state.Sources.Add(sourceId);
                return sourceId;
            }
        }

        public static void RemoveRendererSource(ImRendererToolkit* renderer, int sourceId)
        {
            var state = Get<RendererState>(renderer);
            lock (state)
            {
                state.Sources.Remove(sourceId);
            }
        }

        /// <summary>There is no server to connect to: the source's state is reported as NotConnected.</summary>
        public static void ConnectRendererSource(ImRendererToolkit* renderer, int sourceId)
        {
            var state = Get<RendererState>(renderer);
            CheckSource(state, sourceId);
            state.SourceStateCallback?.Invoke(sourceId, Status.NotConnected);
        }

        /// <summary>A command to a source (live, playback, moves, zoom, settings): with no connection there is nothing to render.</summary>
        public static Status SendRendererCommand(ImRendererToolkit* renderer, int sourceId, string command, params object[] arguments)
        {
            CheckSource(Get<RendererState>(renderer), sourceId);
            return Status.NotConnected;
        }

        /// <summary>The values the renderer reports for its sources: none, as it renders nothing.</summary>
        public static (string Key, int DisplayLevel, string Description, int CounterType)[] GetRendererDiagnosticsKeys(ImRendererToolkit* renderer)
            => new (string, int, string, int)[0];

        /// <summary>No frame has been rendered, so there is no current image.</summary>
        public static byte[] GetRendererCurrentImage(ImRendererToolkit* renderer, int sourceId, out int width, out int height)
        {
            CheckSource(Get<RendererState>(renderer), sourceId);
            width = 0;
            height = 0;
            return null;
        }

        /// <summary>The renderer has handed out no surface, so no pointer names one.</summary>
        public static void ChangeSurfaceReference(ImRendererToolkit* renderer, IntPtr surface, int change)
        {
            throw new ArgumentException("The renderer has handed out no surface.", nameof(surface));
        }

        private static void CheckSource(RendererState state, int sourceId)
        {
            lock (state)
            {
                if (!state.Sources.Contains(sourceId))
                {
                    throw new ArgumentException("Unknown renderer source " + sourceId, nameof(sourceId));
                }
            }
        }

        private sealed class RendererState
        {
            internal readonly Action<int, Status> SourceStateCallback;
            internal readonly HashSet<int> Sources = new HashSet<int>();
            internal int LastSourceId;

            internal RendererState(Action<int, Status> sourceStateCallback)
            {
                SourceStateCallback = sourceStateCallback;
            }
        }

        #endregion
    }
}
