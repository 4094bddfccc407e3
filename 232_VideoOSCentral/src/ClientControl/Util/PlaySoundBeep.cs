using System.Media;

namespace VideoOS.Central.ClientControl.Util
{
	/// <summary>
	/// The alarm beep of the panels.
	/// </summary>
	internal static class PlaySoundBeep
	{
		/// <summary>
		/// Sounds the system's beep (type -1: the simple beep).
		/// </summary>
		internal static void MessageBeep(int type)
		{
			SystemSounds.Beep.Play();
		}
	}
}
