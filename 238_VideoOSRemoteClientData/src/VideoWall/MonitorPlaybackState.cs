using System;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    /// <summary>
    /// Runtime state for a monitor in playback mode, adding a playback mode, a seek time and a play
    /// speed. Mode is always Playback. Two states are equal when their SourceId and Mode match,
    /// SeekTime and PlaybackMode match exactly, and PlaySpeed differs by less than 0.0001. These
    /// public settable properties are also what MonitorState.Serialize writes out.
    /// </summary>
    public class MonitorPlaybackState : MonitorState
    {
        public MonitorPlaybackState()
        {
        }

        internal MonitorPlaybackState(string sourceId)
            : base(sourceId)
        {
        }

        public override MonitorMode Mode
        {
            get { return MonitorMode.Playback; }
        }

        public PlaybackModeType PlaybackMode { get; set; }
        public DateTime SeekTime { get; set; }
        public double PlaySpeed { get; set; }

        public enum PlaybackModeType
        {
            Forward,
            Stop,
            Reverse,
            Custom
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Any object that is not a MonitorPlaybackState, such as a live state, compares
            // unequal.
            MonitorPlaybackState state = obj as MonitorPlaybackState;
            if (state == null)
            {
                return false;
            }

            // With a MonitorPlaybackState argument this resolves to the protected typed overload
            // below, not back to this method.
            return Equals(state);
        }

        protected bool Equals(MonitorPlaybackState other)
        {
            // base.Equals picks MonitorState's typed overload, which checks SourceId and Mode.
            return base.Equals(other)
                   && SeekTime == other.SeekTime
                   && PlaybackMode == other.PlaybackMode
                   && Math.Abs(PlaySpeed - other.PlaySpeed) < 0.0001;
        }

        public override int GetHashCode()
        {
            // Each term is shifted before the XORs combine them. PlaySpeed contributes only its
            // integer part, so 1.5 and 1.7 add the same bits.
            return (int) (base.GetHashCode() ^ SeekTime.GetHashCode() << 2 ^ ((int) PlaybackMode) << 3 ^ ((int) PlaySpeed) << 4);
        }

        public static bool operator ==(MonitorPlaybackState left, MonitorPlaybackState right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(MonitorPlaybackState left, MonitorPlaybackState right)
        {
            return !Equals(left, right);
        }
    }
}
