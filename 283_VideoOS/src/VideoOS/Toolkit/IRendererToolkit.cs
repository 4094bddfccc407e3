using System;
using System.Collections.Generic;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// The engine's renderer: decodes the sources of video tiles onto Direct3D9 surfaces and reports
	/// their state, their rendered surfaces, out-of-band records and diagnostics to its handler.
	/// Sources are known by the id AddSource gives.
	/// </summary>
	public interface IRendererToolkit : IDisposable
	{
		/// <summary>
		/// How a diagnostics value feeds a performance counter; None feeds none.
		/// </summary>
		public enum PerformanceCounterType
		{
			None,
			RateOfEventsPerSecond,
			CounterDelta,
			CounterValue
		}

		public enum DataAvailability
		{
			Available,
			NoData,
			BlankFiller,
			BeforeDatabaseStart,
			AfterDatabaseEnd,
			InGap,
			DecodingFailed
		}

		public enum HardwareAccelerationType
		{
			None,
			Intel,
			NVIDIA
		}

		public enum SourceState
		{
			Disconnected,
			Connecting,
			Connected,
			ConnectionFailed,
			ConnectionLost,
			Reconnecting
		}

		[Flags]
		public enum SourceStateFlags
		{
			None = 0,
			NotAuthorized = 1,
			LicenseInvalid = 2,
			MaxNumberOfConnectionsReached = 4,
			PanoramicDewarpFailed = 8
		}

		public enum PlaybackMove
		{
			First,
			Last,
			Next,
			NextSequence,
			Previous,
			PreviousSequence
		}

		public interface IDiagnosticsKeyInfo
		{
			/// <summary>
			/// 0 hides the value; 1 to 3 show it from that diagnostics level on.
			/// </summary>
			int GetDisplayLevel();

			string GetPerformanceCounterDescription();

			PerformanceCounterType GetPerformanceCounterType();
		}

		public interface IImageRenderingInformation
		{
			int GetImageSynchronizationTag();

			bool IsLive();

			DateTime GetImageTime();

			DateTime GetNextImageTime();

			DateTime GetPreviousImageTime();

			void GetOriginalImageSize(ref int width, ref int height);

			DataAvailability GetDataAvailabilityAtRequestedTime();

			HardwareAccelerationType GetHardwareAccelerationType();

			string GetVideoCodec();

			bool IsFlippedHorizontally();

			bool IsFlippedVertically();
		}

		/// <summary>
		/// A frame rendered onto a Direct3D9 surface; the viewport is the part of the surface that holds the image.
		/// </summary>
		public interface ID3D9SurfaceRenderingInformation : IImageRenderingInformation
		{
			IntPtr GetSurface();

			void GetImageViewport(ref int left, ref int top, ref int right, ref int bottom);
		}

		/// <summary>
		/// A frame rendered into memory, 32 bits a pixel in blue, green, red order, rows top down.
		/// </summary>
		public interface IBGR32ImageRenderingInformation : IImageRenderingInformation
		{
		}

		/// <summary>
		/// Receives the renderer's reports, on the renderer's threads.
		/// </summary>
		public interface IRenderingHandler
		{
			void OnSourceStateChanged(int sourceId, SourceState state, SourceStateFlags flags);

			void OnRenderedData(IDictionary<int, ID3D9SurfaceRenderingInformation> renderingInformations);

			void OnOutOfBandData(int sourceId, IOutOfBandData outOfBandData);

			void OnDiagnosticsData(int sourceId, IList<KeyValuePair<string, string>> diagnosticsData);
		}

		IDictionary<string, IDiagnosticsKeyInfo> GetDiagnosticsKeyInfos();

		/// <summary>
		/// Throws ToolkitException when the configuration is not valid.
		/// </summary>
		int AddSource(string configurationXml, string digitalZoomConfigurationXml, IRenderingParameters renderingParameters);

		void RemoveSource(int sourceId);

		/// <summary>
		/// Starts connecting; the outcome comes to the handler's OnSourceStateChanged.
		/// </summary>
		void Connect(int sourceId);

		void Disconnect(int sourceId);

		void UpdateConfiguration(int sourceId, string key, string value);

		void UpdateRenderingParameters(int sourceId, IRenderingParameters renderingParameters);

		void SetImageSynchronizationTag(int sourceId, int imageSynchronizationTag);

		void StartLive(int sourceId, int maxFrameRate);

		void StartPlayback(int sourceId, DateTime time, double speed);

		void Move(int sourceId, PlaybackMove move);

		void MoveTo(int sourceId, DateTime time);

		void ClearCache(int sourceId, DateTime fromTime, DateTime toTime);

		IDigitalZoomController GetDigitalZoomController(int sourceId);

		/// <summary>
		/// The last frame of the source, 32 bits a pixel in blue, green, red order, rows top down;
		/// null when none has been rendered.
		/// </summary>
		byte[] GetCurrentImage(int sourceId, out int width, out int height);

		void AddReferenceToSurface(IntPtr surface);

		void ReleaseReferenceToSurface(IntPtr surface);
	}
}
