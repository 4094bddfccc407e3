/*
 * Immutable description of a named PTZ argument range, with an optional speed range whose presence
 * depends on which constructor was used.
 */
namespace VideoOS.Common.Drivers
{
    public class PTZArgsRange
    {
        #region Private datamembers
        private string _name;
        private double _min;
        private double _max;
        private double _minspeed;
        private double _maxspeed;
        private bool _speedsupport;
        #endregion

        #region Constructors
        /// <summary>
        /// Without speed values, MinSpeed and MaxSpeed stay 0 and HasSpeedSupport is false.
        /// </summary>
        public PTZArgsRange(string name, double min, double max)
        {
            _name = name;
            _min = min;
            _max = max;
            _speedsupport = false;
        }

        /// <summary>
        /// Speed support is set whenever this overload is used, even when minspeed and maxspeed are
        /// both 0. No bounds are checked, so min may exceed max.
        /// </summary>
        public PTZArgsRange(string name, double min, double max, double minspeed, double maxspeed)
        {
            _name = name;
            _min = min;
            _max = max;
            _minspeed = minspeed;
            _maxspeed = maxspeed;
            _speedsupport = true;
        }
        #endregion

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Min
        /// </summary>
        public double Min
        {
            get { return _min; }
        }

        /// <summary>
        /// Max
        /// </summary>
        public double Max
        {
            get { return _max; }
        }

        /// <summary>
        /// Min Speed
        /// </summary>
        public double MinSpeed
        {
            get { return _minspeed; }
        }

        /// <summary>
        /// Max Speed
        /// </summary>
        public double MaxSpeed
        {
            get { return _maxspeed; }
        }

        /// <summary>
        /// Has Speed Support
        /// </summary>
        public bool HasSpeedSupport
        {
            // A speed range of 0 to 0 can be told apart from no speed range only through this
            // flag.
            get { return _speedsupport; }
        }
    }
}
