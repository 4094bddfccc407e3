namespace VideoOS.Toolkit
{
	/// <summary>
	/// Which of a camera's streams a live source asks the recording server for.
	/// </summary>
	public class LiveStreamSelection
	{
		public enum SelectionType
		{
			DefaultStream,
			MaxResolution,
			AdaptToResolution
		}

		private LiveStreamSelection(SelectionType type, int width, int height)
		{
			Type = type;
			Width = width;
			Height = height;
		}

		public SelectionType Type { get; }

		/// <summary>
		/// The display size that AdaptToResolution picks the stream for.
		/// </summary>
		public int Width { get; }

		public int Height { get; }

		public static LiveStreamSelection CreateLiveStreamSelection_DefaultStream()
		{
			return new LiveStreamSelection(SelectionType.DefaultStream, 0, 0);
		}

		public static LiveStreamSelection CreateLiveStreamSelection_MaxResolution()
		{
			return new LiveStreamSelection(SelectionType.MaxResolution, 0, 0);
		}

		public static LiveStreamSelection CreateLiveStreamSelection_AdaptToResolution(int width, int height)
		{
			return new LiveStreamSelection(SelectionType.AdaptToResolution, width, height);
		}
	}
}
