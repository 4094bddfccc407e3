namespace VideoOS.UI.Common.WPF.TimelineLegacy.Control.Data
{
    /// <summary>
    /// Data to use in the playback speed dropdown control
    /// </summary>
    public class PlaybackSpeed
    {
        /// <summary>
        /// Creates a new instance of the <see cref="PlaybackSpeed"/> class
        /// </summary>
        /// <param name="speed">Speed in factor 1.0 == normal speed</param>
        /// <param name="text">Text to show in the list for the given speed</param>
        public PlaybackSpeed(double speed, string text)
        {
            Speed = speed;
            Text = text;
        }

        /// <summary>
        /// Speed factor as a double. 1.0 is normal speed
        /// </summary>
        public double Speed { get; set; }

        /// <summary>
        /// Text to use when showing this speed in the list
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Overridden equals method
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Only Speed is compared and Text is ignored, so two entries with the same factor but
            // different labels are equal. Double.Equals also treats NaN as equal to NaN.
            var other = obj as PlaybackSpeed;
            return other != null && Speed.Equals(other.Speed);
        }
        /// <summary>
        /// Overridden GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Hashes the same field Equals uses. Because Speed is settable, changing it while the
            // instance sits in a hashed collection breaks lookups.
            return Speed.GetHashCode();
        }
    }
}
