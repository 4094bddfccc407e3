namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Represents a PTZ argument range
    /// </summary>
    public class PTZArgsRange
    {
        private string _name;
        private double _min;
        private double _max;
        private double _minspeed;
        private double _maxspeed;
        private bool _speedsupport;

        /// <summary>
        /// Construct a PTZArgsRange object without speed support
        /// </summary>
        /// <param name="name">Name of the range</param>
        /// <param name="min">Min value in the range</param>
        /// <param name="max">Max value in the range</param>
        public PTZArgsRange(string name, double min, double max)
        {
            _name = name;
            _min = min;
            _max = max;
            // Without speed support, MinSpeed and MaxSpeed stay at 0.0, so check HasSpeedSupport
            // before using them.
            _speedsupport = false;
        }

        /// <summary>
        /// Construct a PTZArgsRange object with speed support
        /// </summary>
        /// <param name="name">Name of the range</param>
        /// <param name="min">Min value in the range</param>
        /// <param name="max">Max value in the range</param>
        /// <param name="minspeed">Min speed of the item</param>
        /// <param name="maxspeed">Max speed of the item</param>
        public PTZArgsRange(string name, double min, double max, double minspeed, double maxspeed)
        {
            // Min and max are not checked, so a range with min greater than max is accepted as
            // given.
            _name = name;
            _min = min;
            _max = max;
            _minspeed = minspeed;
            _maxspeed = maxspeed;
            // Set only by this constructor, so speed support depends on which constructor was
            // used.
            _speedsupport = true;
        }
        /// <summary>
        /// Name of the range
        /// </summary>
        public string Name
        {
            get { return _name; }
        }
        /// <summary>
        /// Min value in the range
        /// </summary>
        public double Min
        {
            get { return _min; }
        }
        /// <summary>
        /// Max value in the range
        /// </summary>
        public double Max
        {
            get { return _max; }
        }
        /// <summary>
        /// Min Speed in the range
        /// </summary>
        public double MinSpeed
        {
            get { return _minspeed; }
        }
        /// <summary>
        /// Max Speed in the range
        /// </summary>
        public double MaxSpeed
        {
            get { return _maxspeed; }
        }
        /// <summary>
        /// True if speed control is available
        /// </summary>
        public bool HasSpeedSupport
        {
            get { return _speedsupport; }
        }
    }

}
