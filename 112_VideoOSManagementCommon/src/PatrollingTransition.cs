using System;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Text;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Specifies the transition for a patrolling session.
    /// </summary>
    internal class PatrollingTransition
    {
        #region Private fields

        TimeSpan _expectedTransitionTime;
        
        bool _isPanSpeedAvailable;
        double _panSpeed;
        
        bool _isTiltSpeedAvailable;
        double _tiltSpeed;
        
        bool _isZoomSpeedAvailable;
        double _zoomSpeed;

        #endregion

        /// <summary>
        /// The time for transitioning to the next preset position when the patrolling reaches this transition on
        /// its operational path. This time must be less than the <c>ExpectedDwellTime</c> of the next 
        /// <see cref="PatrollingEdge"/> or the <see cref="PatrollingSchema.EndPosition"/> if the current edge is the last one.
        /// The time is specified in milliseconds. Negative times are not allowed.
        /// </summary>
        public TimeSpan ExpectedTransitionTime
		{
			get { return _expectedTransitionTime; }
			set { _expectedTransitionTime = value; }
		}

        /// <summary>
        /// Specifies whether the pan speed is configured. 
        /// </summary>
        public bool IsPanSpeedAvailable
        {
            get { return _isPanSpeedAvailable; }
            set { _isPanSpeedAvailable = value; }
        }

        /// <summary>
        /// Specifies whether the tilt speed is configured.
        /// </summary>
        public bool IsTiltSpeedAvailable
        {
            get { return _isTiltSpeedAvailable; }
            set { _isTiltSpeedAvailable = value; }
        }

        /// <summary>
        /// Specifies whether the zoom speed is configured.
        /// </summary>
        public bool IsZoomSpeedAvailable
        {
            get { return _isZoomSpeedAvailable; }
            set { _isZoomSpeedAvailable = value; }
        }

        /// <summary>
        /// The pan speed for this transition to the next preset position. This is calculated per second. Setting a well
        /// defined value is necessary for the feature "Adaptive playback" of the MeltaLio Smart Client to work (when it
        /// is available).
        /// Valid values are in the range [0, 1]. Returns NaN when the pan speed is not available.
        /// </summary>
        public double PanSpeed
        {
            get
            {
                if (!_isPanSpeedAvailable)
                    return Double.NaN;
                return _panSpeed;
            }
            set
            {
                // Assigning a speed always marks it available. Only the Is...Available setters or
                // LoadXml clear the flag, and clearing it leaves the old value stored behind the
                // NaN.
                _panSpeed = value;
                _isPanSpeedAvailable = true;
            }
        }

        /// <summary>
        /// The tilt speed for this transition to the next preset position. This is calculated per second. Setting a well
        /// defined value is necessary for the feature "Adaptive playback" of the MeltaLio Smart Client to work (when it
        /// is available).
        /// Valid values are in the range [0, 1]. Returns NaN when the tilt speed is not available.
        /// </summary>
        public double TiltSpeed
        {
            get
            {
                if (!_isTiltSpeedAvailable)
                    return Double.NaN;
                return _tiltSpeed;
            }
            set
            {
                _tiltSpeed = value;
                _isTiltSpeedAvailable = true;
            }
        }

        /// <summary>
        /// The zoom speed for this transition to the next preset position. This is calculated per second. Setting a well
        /// defined value is necessary for the feature "Adaptive playback" of the MeltaLio Smart Client to work (when it
        /// is available).
        /// The zoom speed is defined as the time passed for the horizontal field of view angle to double in value.
        /// Valid values are in the range [0, 1]. Returns NaN when the zoom speed is not available.
        /// </summary>
        public double ZoomSpeed
        {
            get
            {
                if (!_isZoomSpeedAvailable)
                    return Double.NaN;
                return _zoomSpeed;
            }
            set
            {
                _zoomSpeed = value;
                _isZoomSpeedAvailable = true;
            }
        }

	    internal void LoadXml(XmlNode transitionNode)
	    {
			// ExpectedTransitionTime must be present and hold a whole number of milliseconds, read
			// in invariant culture; "1500" gives 1.5 seconds. A missing element gives a null node
			// and a NullReferenceException, and text such as "1500.5" makes Convert.ToInt32 throw
			// FormatException.
			_expectedTransitionTime = new TimeSpan(0, 0, 0, 0, Convert.ToInt32(transitionNode.SelectSingleNode("ExpectedTransitionTime").InnerText, CultureInfo.InvariantCulture));

			XmlNode panSpeedNode = transitionNode.SelectSingleNode("PanSpeed");
			if (panSpeedNode == null)
			{
				_isPanSpeedAvailable = false;
			}
			else
			{
				_isPanSpeedAvailable = true;
				// Availability comes only from whether the element exists. The text is parsed in
				// invariant culture, so "0.5" is accepted and "0,5" is not.
				_panSpeed = Convert.ToDouble(panSpeedNode.InnerText, CultureInfo.InvariantCulture);
			}

			XmlNode tiltSpeedNode = transitionNode.SelectSingleNode("TiltSpeed");
			if (tiltSpeedNode == null)
			{
				_isTiltSpeedAvailable = false;
			}
			else
			{
				_isTiltSpeedAvailable = true;
				_tiltSpeed = Convert.ToDouble(tiltSpeedNode.InnerText, CultureInfo.InvariantCulture);
			}

			XmlNode zoomSpeedNode = transitionNode.SelectSingleNode("ZoomSpeed");
			if (zoomSpeedNode == null)
			{
				_isZoomSpeedAvailable = false;
			}
			else
			{
				_isZoomSpeedAvailable = true;
				_zoomSpeed = Convert.ToDouble(zoomSpeedNode.InnerText, CultureInfo.InvariantCulture);
			}

		}

        internal string ToXml(bool initialTransition)
        {
            StringBuilder stringBuilder = new StringBuilder();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
            // Callers choose the element name: the schema writes its top-level transition as
            // InitialTransition, and edges write Transition.
            if (initialTransition)
                xmlTextWriter.WriteStartElement("InitialTransition");
            else
                xmlTextWriter.WriteStartElement("Transition");

            // The value is written in milliseconds so it matches what LoadXml reads; 1.5 seconds
            // is written as 1500.
            xmlTextWriter.WriteElementString("ExpectedTransitionTime", ((long)_expectedTransitionTime.TotalMilliseconds).ToString(CultureInfo.InvariantCulture));
            // Unavailable speeds are left out, so LoadXml reads the missing element back as not
            // available and the flag survives a save and reload.
            if (_isPanSpeedAvailable)
                xmlTextWriter.WriteElementString("PanSpeed", _panSpeed.ToString(CultureInfo.InvariantCulture));
            if (_isTiltSpeedAvailable)
                xmlTextWriter.WriteElementString("TiltSpeed", _tiltSpeed.ToString(CultureInfo.InvariantCulture));
            if (_isZoomSpeedAvailable)
                xmlTextWriter.WriteElementString("ZoomSpeed", _zoomSpeed.ToString(CultureInfo.InvariantCulture));

            xmlTextWriter.WriteEndElement();
            // Close flushes the writer into the builder, so it must come before ToString.
            xmlTextWriter.Close();
            return stringBuilder.ToString();
        }

        internal void Validate()
        {
            // These checks read the stored fields, not the properties that return NaN. An
            // unavailable speed is therefore checked against whatever value is stored, which is 0
            // by default. Both ends of the range are allowed.
            if ((_panSpeed < 0.0) || (_panSpeed > 1.0))
                throw new ArgumentOutOfRangeException("PanSpeed", "Pan speed can't be less than zero or greater than 1");

            if ((_zoomSpeed < 0.0) || (_zoomSpeed > 1.0))
                throw new ArgumentOutOfRangeException("ZoomSpeed", "Zoom speed can't be less than zero or greater than 1");

            if ((_tiltSpeed < 0.0) || (_tiltSpeed > 1.0))
                throw new ArgumentOutOfRangeException("TiltSpeed", "Tilt speed can't be less than zero or greater than 1");

            // A negative time raises FormatException, unlike the speed checks, which raise
            // ArgumentOutOfRangeException.
            if (_expectedTransitionTime < TimeSpan.Zero)
                throw new FormatException("Expected transition time can't be less than zero");

        }
    }
}
