/*
 * Wraps a native renderer handle. Sources are added, connected and driven by string-named commands
 * sent to the engine. The engine's per-source status callbacks become state changes for the
 * handler. Most source operations reach the handle through Command and the Renderer property, so
 * they throw ObjectDisposedException after Dispose. A DigitalZoomController is a thin view over
 * one source id and sends its zoom commands through the same path.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// The managed renderer over the engine's renderer, which reports each source's state to the
	/// handler. Commands to a source go to the engine; what it cannot render it reports through the
	/// source's state.
	/// </summary>
	public class RendererToolkit : IRendererToolkit
	{
		/// <summary>
		/// Dispose sets this to null, and the Renderer property relies on that to detect use after
		/// disposal.
		/// </summary>
		private unsafe NmToolkit.ImRendererToolkit* _renderer;
		private readonly IRendererToolkit.IRenderingHandler _handler;

		public unsafe RendererToolkit(IRendererToolkit.IRenderingHandler handler)
		{
			// The handler is checked before the native renderer is created, so a null handler
			// throws without creating one.
			_handler = handler ?? throw new ArgumentNullException(nameof(handler));
			_renderer = NmToolkit.Engine.CreateRenderer(OnSourceState);
		}

		private void OnSourceState(int sourceId, NmToolkit.Status status)
		{
			// Any status other than Ok is reported as ConnectionFailed, and the flags passed are
			// always None.
			IRendererToolkit.SourceState state = status == NmToolkit.Status.Ok
				? IRendererToolkit.SourceState.Connected
				: IRendererToolkit.SourceState.ConnectionFailed;
			_handler.OnSourceStateChanged(sourceId, state, IRendererToolkit.SourceStateFlags.None);
		}

		public unsafe IDictionary<string, IRendererToolkit.IDiagnosticsKeyInfo> GetDiagnosticsKeyInfos()
		{
			var diagnosticsKeyInfos = new Dictionary<string, IRendererToolkit.IDiagnosticsKeyInfo>();
			foreach (var key in NmToolkit.Engine.GetRendererDiagnosticsKeys(Renderer))
			{
				// Assigning through the indexer means a key the engine lists twice keeps its last
				// entry instead of throwing.
				diagnosticsKeyInfos[key.Key] = new DiagnosticsKeyInfo(key.DisplayLevel, key.Description, (IRendererToolkit.PerformanceCounterType)key.CounterType);
			}
			return diagnosticsKeyInfos;
		}

		public unsafe int AddSource(string configurationXml, string digitalZoomConfigurationXml, IRenderingParameters renderingParameters)
		{
			int sourceId = NmToolkit.Engine.AddRendererSource(Renderer, configurationXml, out string error);
			// A negative id marks failure, and the engine's error text becomes the exception
			// message.
			if (sourceId < 0)
			{
				throw new ToolkitException(error);
			}
			// These two commands need the new source id, so they run only after the engine has
			// accepted the configuration.
			Command(sourceId, "digitalzoom", digitalZoomConfigurationXml);
			Command(sourceId, "renderingparameters", renderingParameters);
			return sourceId;
		}

		public unsafe void RemoveSource(int sourceId)
		{
			NmToolkit.Engine.RemoveRendererSource(Renderer, sourceId);
		}

		public unsafe void Connect(int sourceId)
		{
			NmToolkit.Engine.ConnectRendererSource(Renderer, sourceId);
		}

		public void Disconnect(int sourceId) => Command(sourceId, "disconnect");

		public void UpdateConfiguration(int sourceId, string key, string value) => Command(sourceId, "configuration", key, value);

		public void UpdateRenderingParameters(int sourceId, IRenderingParameters renderingParameters) => Command(sourceId, "renderingparameters", renderingParameters);

		public void SetImageSynchronizationTag(int sourceId, int imageSynchronizationTag) => Command(sourceId, "synchronizationtag", imageSynchronizationTag);

		public void StartLive(int sourceId, int maxFrameRate) => Command(sourceId, "live", maxFrameRate);

		public void StartPlayback(int sourceId, DateTime time, double speed) => Command(sourceId, "playback", time, speed);

		public void Move(int sourceId, IRendererToolkit.PlaybackMove move) => Command(sourceId, "move", move);

		public void MoveTo(int sourceId, DateTime time) => Command(sourceId, "moveto", time);

		public void ClearCache(int sourceId, DateTime fromTime, DateTime toTime) => Command(sourceId, "clearcache", fromTime, toTime);

		public IDigitalZoomController GetDigitalZoomController(int sourceId)
		{
			return new DigitalZoomController(this, sourceId);
		}

		public unsafe byte[] GetCurrentImage(int sourceId, out int width, out int height)
		{
			return NmToolkit.Engine.GetRendererCurrentImage(Renderer, sourceId, out width, out height);
		}

		/// <summary>
		/// The two surface calls send +1 and -1 to the same engine call, so each
		/// AddReferenceToSurface needs a matching ReleaseReferenceToSurface.
		/// </summary>
		public unsafe void AddReferenceToSurface(IntPtr surface)
		{
			NmToolkit.Engine.ChangeSurfaceReference(Renderer, surface, 1);
		}

		public unsafe void ReleaseReferenceToSurface(IntPtr surface)
		{
			NmToolkit.Engine.ChangeSurfaceReference(Renderer, surface, -1);
		}

		public unsafe void Dispose()
		{
			NmToolkit.ImRendererToolkit* renderer = _renderer;
			// The field is cleared before the release, so later calls find null in Renderer and
			// throw instead of using the released handle.
			_renderer = null;
			NmToolkit.Engine.ReleaseRenderer(renderer);
		}

		private unsafe NmToolkit.ImRendererToolkit* Renderer
		{
			get
			{
				if (_renderer == null)
				{
					throw new ObjectDisposedException(nameof(RendererToolkit));
				}
				return _renderer;
			}
		}

		/// <summary>
		/// The arguments go to the engine in the order given; ClearCache, for example, sends
		/// fromTime and then toTime after the command name.
		/// </summary>
		private unsafe NmToolkit.Status Command(int sourceId, string command, params object[] arguments)
		{
			return NmToolkit.Engine.SendRendererCommand(Renderer, sourceId, command, arguments);
		}

		/// <summary>
		/// Holds only the owning renderer and a source id. Nothing checks that the source exists,
		/// and every call throws once the renderer is disposed.
		/// </summary>
		private sealed class DigitalZoomController : IDigitalZoomController
		{
			private readonly RendererToolkit _renderer;
			private readonly int _sourceId;

			internal DigitalZoomController(RendererToolkit renderer, int sourceId)
			{
				_renderer = renderer;
				_sourceId = sourceId;
			}

			public void Move(IDigitalZoomController.MoveCommand command) => _renderer.Command(_sourceId, "zoommove", command);

			public void MoveRelative(double x, double y) => _renderer.Command(_sourceId, "zoompoint", x, y);

			public void MoveRelative(double left, double top, double right, double bottom) => _renderer.Command(_sourceId, "zoomrectangle", left, top, right, bottom);

			public void SetAbsolutePosition(string position) => _renderer.Command(_sourceId, "zoomposition", position);

			/// <summary>
			/// Empty while the source renders nothing.
			/// </summary>
			public string GetAbsolutePosition()
			{
				// The one-element array goes to the engine as the command's argument, and its
				// first element is returned only when the status is Ok.
				string[] position = new string[1];
				return _renderer.Command(_sourceId, "getzoomposition", position) == NmToolkit.Status.Ok ? position[0] : string.Empty;
			}
		}

		/// <summary>
		/// A fixed snapshot of one diagnostics key as the engine described it.
		/// </summary>
		private sealed class DiagnosticsKeyInfo : IRendererToolkit.IDiagnosticsKeyInfo
		{
			private readonly int _displayLevel;
			private readonly string _description;
			private readonly IRendererToolkit.PerformanceCounterType _performanceCounterType;

			internal DiagnosticsKeyInfo(int displayLevel, string description, IRendererToolkit.PerformanceCounterType performanceCounterType)
			{
				_displayLevel = displayLevel;
				_description = description;
				_performanceCounterType = performanceCounterType;
			}

			public int GetDisplayLevel() => _displayLevel;
			public string GetPerformanceCounterDescription() => _description;
			public IRendererToolkit.PerformanceCounterType GetPerformanceCounterType() => _performanceCounterType;
		}
	}
}
