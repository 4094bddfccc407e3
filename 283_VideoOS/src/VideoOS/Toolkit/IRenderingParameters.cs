using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// The parameters a renderer source is rendered with.
	/// </summary>
	public interface IRenderingParameters
	{
		int ID { get; }
	}

	public interface IImageRenderingParameters : IRenderingParameters
	{
		public enum DecodingHardwareSelection
		{
			Software,
			HardwareIntel,
			HardwareNvidia,
			HardwareAmd
		}

		public enum DeinterlaceMode
		{
			Default,
			BobTop,
			BobBottom,
			ContentAdaptiveVerticalTemporal
		}

		public enum RenderingMethod
		{
			Default,
			D3D9Surface,
			BGR32Image
		}

		TimeSpan BufferTimeSpan { get; }

		/// <summary>
		/// -1 asks for the full image resolution, 0 for none yet.
		/// </summary>
		int WindowWidth { get; }

		int WindowHeight { get; }

		bool KeepAspectRatio { get; }

		int NumberOfDecodingThreads { get; }

		DecodingHardwareSelection HardwareAcceleration { get; }

		bool RemovableMasksLifted { get; }

		DeinterlaceMode PreferredDeinterlaceMode { get; }

		bool AdaptiveStreaming { get; }

		bool AdaptivePlayback { get; }

		RenderingMethod RenderingMethodToUse { get; }
	}
}
