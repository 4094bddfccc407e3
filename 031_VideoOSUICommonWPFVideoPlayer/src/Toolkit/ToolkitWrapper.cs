/*
 * Adapts the toolkit renderer, which knows sources by integer ids, to callers that know them by
 * Guid. Two dictionaries map each way and are always changed together under the lock on
 * _toolkitSourceIds. An operation object is pattern-matched to a renderer call, its Guid is
 * translated to the toolkit id and the call is made. The renderer's callbacks go the other way,
 * translating the toolkit id back and being re-raised as events only for ids still mapped. A
 * source has to be added before any other operation for it reaches the renderer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using VideoOS.Toolkit;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit
{
    /// <summary>
    /// Carries the source operations of a thread's video images out on the toolkit's renderer and
    /// hands the renderer's reports back as events, with each source known by its video image's id.
    /// A source whose configuration the renderer refuses reports ConnectionFailed; operations for a
    /// source the renderer does not hold are ignored.
    /// </summary>
    internal class ToolkitWrapper : IRendererToolkit.IRenderingHandler
    {
        /// <summary>
        /// Created in the constructor with this object as its rendering handler, so renderer
        /// callbacks arrive in the explicit interface methods below.
        /// </summary>
        private readonly IRendererToolkit _renderer;
        /// <summary>
        /// Guid to toolkit id and its reverse; both are guarded by locking _toolkitSourceIds, reads
        /// of _sourceIds included.
        /// </summary>
        private readonly Dictionary<Guid, int> _toolkitSourceIds = new Dictionary<Guid, int>();
        private readonly Dictionary<int, Guid> _sourceIds = new Dictionary<int, Guid>();

        /// <summary>
        /// Raised without a null check thanks to the empty delegate, on whichever thread delivered
        /// the renderer callback.
        /// </summary>
        public event EventHandler<OutOfBandDataEventArgs> OutOfBandDataAvailable = delegate { };
        public event EventHandler<RenderInformationEventArgs> RenderedDataAvailable = delegate { };
        public event EventHandler<SourceStateEventArgs> SourceStateChanged = delegate { };
        public event EventHandler<DiagnosticsDataEventArgs> DiagnosticsDataAvailable = delegate { };

        public ToolkitWrapper()
        {
            _renderer = new RendererToolkit(this);
            // Read once at construction and kept; the property has no setter.
            DiagnosticsKeyInfos = _renderer.GetDiagnosticsKeyInfos();
        }

        /// <summary>
        /// The values the renderer reports for its sources, by name.
        /// </summary>
        public IDictionary<string, IRendererToolkit.IDiagnosticsKeyInfo> DiagnosticsKeyInfos { get; }

        public void Close()
        {
            _renderer.Dispose();
        }

        public void ExecuteSourceOperation(object operation)
        {
            // An unknown operation type throws ArgumentException, while a known one whose source
            // Guid is not mapped does nothing.
            switch (operation)
            {
                case AddSourceOperation add:
                    AddSource(add);
                    break;
                case UpdateRenderingParametersSourceOperation update:
                    // One operation can carry parameters for several sources; each Guid is looked
                    // up on its own, so unmapped ones are skipped while the rest are applied.
                    foreach (KeyValuePair<Guid, IRenderingParameters> renderingParameters in update.RenderingParameters)
                    {
                        OnSource(renderingParameters.Key, id => _renderer.UpdateRenderingParameters(id, renderingParameters.Value));
                    }
                    break;
                case RemoveSourceOperation remove:
                    // The renderer removes the source first and the mapping is dropped after, so
                    // callbacks arriving during RemoveSource can still be translated; once both
                    // entries are gone, later callbacks with that toolkit id are dropped and
                    // IsRenderInformationStillValid returns false.
                    OnSource(remove.SourceId, id =>
                    {
                        _renderer.RemoveSource(id);
                        lock (_toolkitSourceIds)
                        {
                            _toolkitSourceIds.Remove(remove.SourceId);
                            _sourceIds.Remove(id);
                        }
                    });
                    break;
                case ConnectSourceOperation connect: OnSource(connect.SourceId, id => _renderer.Connect(id)); break;
                case DisconnectSourceOperation disconnect: OnSource(disconnect.SourceId, id => _renderer.Disconnect(id)); break;
                case UpdateSourceConfigurationOperation configuration: OnSource(configuration.SourceId, id => _renderer.UpdateConfiguration(id, configuration.Key, configuration.Value)); break;
                case SetImageSynchronizationTagSourceOperation tag: OnSource(tag.SourceId, id => _renderer.SetImageSynchronizationTag(id, tag.ImageSynchronizationTag)); break;
                case DoLiveSourceOperation live: OnSource(live.SourceId, id => _renderer.StartLive(id, live.MaxFrameRate)); break;
                case DoPlaybackSourceOperation playback: OnSource(playback.SourceId, id => _renderer.StartPlayback(id, playback.TimeStamp, playback.Speed)); break;
                case MoveFirstSourceOperation move: OnSource(move.SourceId, id => _renderer.Move(id, IRendererToolkit.PlaybackMove.First)); break;
                case MoveLastSourceOperation move: OnSource(move.SourceId, id => _renderer.Move(id, IRendererToolkit.PlaybackMove.Last)); break;
                case MoveNextSourceOperation move: OnSource(move.SourceId, id => _renderer.Move(id, IRendererToolkit.PlaybackMove.Next)); break;
                case MoveNextSequenceSourceOperation move: OnSource(move.SourceId, id => _renderer.Move(id, IRendererToolkit.PlaybackMove.NextSequence)); break;
                case MovePreviousSourceOperation move: OnSource(move.SourceId, id => _renderer.Move(id, IRendererToolkit.PlaybackMove.Previous)); break;
                case MovePreviousSequenceSourceOperation move: OnSource(move.SourceId, id => _renderer.Move(id, IRendererToolkit.PlaybackMove.PreviousSequence)); break;
                case MoveToSourceOperation moveTo: OnSource(moveTo.SourceId, id => _renderer.MoveTo(id, moveTo.TimeStamp)); break;
                case ClearCacheSourceOperation clear: OnSource(clear.SourceId, id => _renderer.ClearCache(id, clear.FromTime, clear.ToTime)); break;
                // Each digital zoom call asks the renderer for the source's zoom controller again
                // rather than keeping one.
                case DigitalZoomMoveSourceOperation zoom: OnSource(zoom.SourceId, id => _renderer.GetDigitalZoomController(id).Move(zoom.Command)); break;
                case DigitalZoomMoveRelativePointSourceOperation point: OnSource(point.SourceId, id => _renderer.GetDigitalZoomController(id).MoveRelative(point.X, point.Y)); break;
                case DigitalZoomMoveRelativeRectangleSourceOperation rectangle:
                    OnSource(rectangle.SourceId, id => _renderer.GetDigitalZoomController(id).MoveRelative(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom));
                    break;
                default:
                    throw new ArgumentException("Unknown source operation " + operation, nameof(operation));
            }
        }

        public void SetDigitalZoomAbsolutePosition(Guid sourceId, string position)
        {
            OnSource(sourceId, id => _renderer.GetDigitalZoomController(id).SetAbsolutePosition(position));
        }

        public string GetDigitalZoomAbsolutePosition(Guid sourceId)
        {
            // Stays empty when the Guid is not mapped, so callers get an empty string, not null,
            // for an unknown source.
            string position = string.Empty;
            OnSource(sourceId, id => position = _renderer.GetDigitalZoomController(id).GetAbsolutePosition());
            return position;
        }

        /// <summary>
        /// Passed straight to the renderer with no source lookup and no lock.
        /// </summary>
        public void AddReferenceToSurface(IntPtr surface) => _renderer.AddReferenceToSurface(surface);

        public void ReleaseReferenceToSurface(IntPtr surface) => _renderer.ReleaseReferenceToSurface(surface);

        /// <summary>
        /// False once the source has been removed (or added again under another toolkit id).
        /// </summary>
        public bool IsRenderInformationStillValid(D3D9SurfaceRenderingInformation renderingInformation)
        {
            lock (_toolkitSourceIds)
            {
                // Both the Guid and the toolkit id must match: if source G was added as toolkit id
                // 5, removed and added again as 7, information stamped with G and 5 is rejected.
                return _toolkitSourceIds.TryGetValue(renderingInformation.SourceId, out int id) && id == renderingInformation.ToolkitSourceId;
            }
        }

        /// <summary>
        /// The source's last frame, or null when none has been rendered.
        /// </summary>
        public Bitmap GetCurrentImage(Guid sourceId)
        {
            Bitmap image = null;
            OnSource(sourceId, id =>
            {
                // The pixels are read as tightly packed 32-bit rows of width * 4 bytes each, with
                // width and height given by the renderer.
                byte[] pixels = _renderer.GetCurrentImage(id, out int width, out int height);
                if (pixels != null)
                {
                    image = new Bitmap(width, height, PixelFormat.Format32bppRgb);
                    BitmapData data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
                    // Copied row by row because the bitmap's Stride can exceed width * 4; for
                    // width 10 each row copies 40 bytes from offset row * 40 to Scan0 + row *
                    // Stride.
                    for (int row = 0; row < height; row++)
                    {
                        Marshal.Copy(pixels, row * width * 4, data.Scan0 + row * data.Stride, width * 4);
                    }
                    image.UnlockBits(data);
                }
            });
            return image;
        }

        private void AddSource(AddSourceOperation add)
        {
            try
            {
                // Null configuration documents are passed as null strings; the renderer call runs
                // outside the lock and the mapping is stored only after it returns an id.
                int id = _renderer.AddSource(add.SourceConfigurationXml?.OuterXml, add.DigitalZoomConfigurationXml?.OuterXml, add.RenderingParameters);
                lock (_toolkitSourceIds)
                {
                    // Indexers overwrite, so adding a Guid that is already mapped points it at the
                    // new toolkit id.
                    _toolkitSourceIds[add.SourceId] = id;
                    _sourceIds[id] = add.SourceId;
                }
            }
            catch (ToolkitException)
            {
                // The failure is reported through the same event as renderer state changes, on the
                // caller's thread, and no mapping is stored, so every later operation for this
                // Guid is ignored.
                SourceStateChanged(this, new SourceStateEventArgs(add.SourceId, new ConnectionState(ConnectionStateState.ConnectionFailed, ConnectionStateFlags.None)));
            }
        }

        private void OnSource(Guid sourceId, Action<int> action)
        {
            int id;
            // Only the lookup is locked; the action runs after the lock is released, so no
            // renderer call is made while the lock is held.
            lock (_toolkitSourceIds)
            {
                if (!_toolkitSourceIds.TryGetValue(sourceId, out id))
                {
                    return;
                }
            }
            action(id);
        }

        private bool TryGetSourceId(int toolkitSourceId, out Guid sourceId)
        {
            lock (_toolkitSourceIds)
            {
                return _sourceIds.TryGetValue(toolkitSourceId, out sourceId);
            }
        }

        #region IRendererToolkit.IRenderingHandler

        void IRendererToolkit.IRenderingHandler.OnSourceStateChanged(int sourceId, IRendererToolkit.SourceState state, IRendererToolkit.SourceStateFlags flags)
        {
            if (TryGetSourceId(sourceId, out Guid id))
            {
                SourceStateChanged(this, new SourceStateEventArgs(id, state.ToConnectionState(flags)));
            }
        }

        void IRendererToolkit.IRenderingHandler.OnRenderedData(IDictionary<int, IRendererToolkit.ID3D9SurfaceRenderingInformation> renderingInformations)
        {
            // One event carries every source in the batch; entries whose toolkit id is no longer
            // mapped are left out, and the event is still raised when none remain.
            var args = new RenderInformationEventArgs();
            foreach (KeyValuePair<int, IRendererToolkit.ID3D9SurfaceRenderingInformation> renderingInformation in renderingInformations)
            {
                if (TryGetSourceId(renderingInformation.Key, out Guid id))
                {
                    // Each entry keeps both the Guid and the toolkit id so
                    // IsRenderInformationStillValid can later check it against the current
                    // mapping.
                    args.D3D9SurfaceRenderingInformations.Add(new D3D9SurfaceRenderingInformation(id, renderingInformation.Key, renderingInformation.Value));
                }
            }
            RenderedDataAvailable(this, args);
        }

        void IRendererToolkit.IRenderingHandler.OnOutOfBandData(int sourceId, IOutOfBandData outOfBandData)
        {
            if (TryGetSourceId(sourceId, out Guid id))
            {
                OutOfBandDataAvailable(this, new OutOfBandDataEventArgs(id, outOfBandData));
            }
        }

        /// <summary>
        /// Diagnostics for an unmapped toolkit id are dropped, like the other callbacks.
        /// </summary>
        void IRendererToolkit.IRenderingHandler.OnDiagnosticsData(int sourceId, IList<KeyValuePair<string, string>> diagnosticsData)
        {
            if (TryGetSourceId(sourceId, out Guid id))
            {
                DiagnosticsDataAvailable(this, new DiagnosticsDataEventArgs(id, diagnosticsData));
            }
        }

        #endregion
    }
}
