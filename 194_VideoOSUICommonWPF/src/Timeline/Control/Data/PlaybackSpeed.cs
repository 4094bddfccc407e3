using System;

namespace VideoOS.UI.Common.WPF.Timeline.Control.Data
{
    /// <summary>
    /// Data class for defining a playback speed (speed and text)
    /// </summary>
    public class PlaybackSpeed
    {
        #region public properties

        /// <summary>
        /// Playback speed in relation to capture speed, 1 = realtime, 2 =twice as fast
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// Playback speed text symbol
        /// </summary>
        public string Text { get; set; }

        #endregion public properties

        #region public methods

        public PlaybackSpeed(double speed, string text)
        {
            Speed = speed;
            Text = text;
        }

        /// <summary>
        /// Equality and the hash use Speed only, so two entries with the same speed but different
        /// Text are treated as equal in collections.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as PlaybackSpeed;
            return other != null && Speed.Equals(other.Speed);
        }

        public override int GetHashCode()
        {
            return Speed.GetHashCode();
        }
        #endregion public methods
    }
}
