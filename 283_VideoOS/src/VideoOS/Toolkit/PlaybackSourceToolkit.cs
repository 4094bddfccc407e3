/*
 * Wraps a source toolkit, retyping the base's source pointer, not its toolkit pointer, as a
 * playback source.
 */
namespace VideoOS.Toolkit
{
	public partial class PlaybackSourceToolkit : SourceToolkit, IPlaybackSourceToolkit
	{
		public unsafe PlaybackSourceToolkit(NmToolkit.ImToolkit* toolkit) : base(toolkit)
		{
			m_PlaybackSourceToolkit = (NmToolkit.ImPlaybackSourceToolkit*)m_SourceToolkitPtr;
		}

		private unsafe NmToolkit.ImPlaybackSourceToolkit* m_PlaybackSourceToolkit;
	}
}
