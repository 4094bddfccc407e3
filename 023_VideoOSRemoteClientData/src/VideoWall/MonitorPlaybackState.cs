/*
 * Runtime state of a monitor in playback. It adds playback direction, seek time and speed to the
 * base source id, reports Mode as Playback, and narrows equality so two playback states match only
 * when all of these also agree.
 */
using System;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    public class MonitorPlaybackState : MonitorState
    {
        public MonitorPlaybackState()
        {
        }
        /// <summary>
        /// Sets an explicit source id; the public constructor uses the current process's LocalId
        /// instead.
        /// </summary>
        internal MonitorPlaybackState(string sourceId)
            : base(sourceId)
        {
        }

        public enum PlaybackModeType
        {
            Forward,
            Stop,
            Reverse,
            Custom
        }

        public override MonitorMode Mode
        {
            get { return MonitorMode.Playback; }
        }

        public PlaybackModeType PlaybackMode { get; set; }

        public DateTime SeekTime { get; set; }

        public double PlaySpeed { get; set; }


        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            var other = obj as MonitorPlaybackState;
            if (other == null)
                return false;
            return Equals(other);
        }

        /// <summary>
        /// PlaySpeed is compared with a 0.0001 tolerance, so 1.0 and 1.00005 are equal while 1.0
        /// and 1.001 are not.
        /// </summary>
        protected bool Equals(MonitorPlaybackState other)
        {
            return base.Equals(other) && SeekTime.Equals(other.SeekTime) && PlaybackMode == other.PlaybackMode && Math.Abs(PlaySpeed - other.PlaySpeed) < 0.0001;
        }

        public override int GetHashCode()
        {
            // PlaySpeed is truncated to int before shifting, so speeds 1.2 and 1.9 both contribute
            // 1 << 4.
            return base.GetHashCode() ^ (SeekTime.GetHashCode() << 2) ^ ((int)PlaybackMode << 3) ^ ((int)PlaySpeed << 4);
        }

        public static bool operator ==(MonitorPlaybackState left, MonitorPlaybackState right)
        {
            // If both are null, or both are same instance, return true.
            return Object.Equals(left, right);
        }

        public static bool operator !=(MonitorPlaybackState left, MonitorPlaybackState right)
        {
            return !Object.Equals(left, right);
        }

    }
}
