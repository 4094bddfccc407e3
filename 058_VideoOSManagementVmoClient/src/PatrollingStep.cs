/*
 * One patrol step: a preset to move to, a wait time, an expected transition time and pan, tilt and
 * zoom speeds, plus a back reference to its profile. Each public setter stores its value and then
 * calls the profile's WriteDefinition, so editing a step in place rewrites the profile's XML,
 * while the constructors assign fields directly and do not. Position changes only through
 * SetPosition, which the profile calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace VideoOS.Management.VmoClient
{
    [DebuggerDisplay("Position {Position}, Preset {Preset.Id}")]
    public sealed class PatrollingStep
    {
        /// <summary>
        /// Is -1 until a profile places the step, and after that its index in the profile's list.
        /// </summary>
        private int _position;
        private PatrollingPreset _preset;
        private TimeSpan _waitTime;
        private TimeSpan _expectedTransitionTimeToPreset;

        /// <summary>
        /// Fallbacks used by the shorter constructors and by PatrollingProfile: a 5 s wait, a 3 s
        /// transition and speeds of 1.0.
        /// </summary>
        internal static TimeSpan DefaultWaitTime = TimeSpan.FromSeconds(5);
        internal static TimeSpan DefaultExpectedTransitionTime = TimeSpan.FromSeconds(3);

        internal static double DefaultPanSpeed = 1.0;
        internal static double DefaultTiltSpeed = 1.0;
        internal static double DefaultZoomSpeed = 1.0;

        private double _panSpeed;
        private double _tiltSpeed;
        private double _zoomSpeed;

        /// <summary>
        /// Fixed at construction; the setters rely on it being non-null, which the constructor
        /// enforces.
        /// </summary>
        public PatrollingProfile Profile { get; private set; }

        public int Position { get { return _position; } }

        public PatrollingPreset Preset
        {
            get
            {
                return _preset;
            }
            set
            {
                _preset = value;
                Profile.WriteDefinition();
            }
        }

        public TimeSpan WaitTime
        {
            get
            {
                return _waitTime;
            }
            set
            {
                _waitTime = value;
                Profile.WriteDefinition();
            }
        }

        public TimeSpan ExpectedTransitionTimeToPreset
        {
            get
            {
                return _expectedTransitionTimeToPreset;
            }
            set
            {
                _expectedTransitionTimeToPreset = value;
                Profile.WriteDefinition();
            }
        }

        public double PanSpeed
        {
            get
            {
                return _panSpeed;
            }
            set
            {
                _panSpeed = value;
                Profile.WriteDefinition();
            }
        }

        public double TiltSpeed
        {
            get
            {
                return _tiltSpeed;
            }
            set
            {
                _tiltSpeed = value;
                Profile.WriteDefinition();
            }
        }

        public double ZoomSpeed
        {
            get
            {
                return _zoomSpeed;
            }
            set
            {
                _zoomSpeed = value;
                Profile.WriteDefinition();
            }
        }

        /// <summary>
        /// Each shorter constructor fills in one more default and forwards, so new
        /// PatrollingStep(p, x) gets a 5 s wait, a 3 s transition and speeds of 1.0.
        /// </summary>
        public PatrollingStep(PatrollingProfile patrollingProfile, PatrollingPreset preset)
            : this(patrollingProfile, preset, DefaultWaitTime)
        { }

        public PatrollingStep(PatrollingProfile patrollingProfile, PatrollingPreset preset, TimeSpan waitTime)
            : this(patrollingProfile, preset, waitTime, DefaultExpectedTransitionTime)
        { }

        public PatrollingStep(PatrollingProfile patrollingProfile, PatrollingPreset preset, TimeSpan waitTime, TimeSpan expectedTransitionTimeToPreset)
            : this(patrollingProfile, preset, waitTime, expectedTransitionTimeToPreset, DefaultPanSpeed, DefaultTiltSpeed, DefaultZoomSpeed)
        {
        }

        public PatrollingStep(PatrollingProfile patrollingProfile, PatrollingPreset preset, TimeSpan waitTime, TimeSpan expectedTransitionTimeToPreset, double panSpeed, double tiltSpeed, double zoomSpeed)
        {
            # region [ Checks ]
            if (patrollingProfile == null)
                throw new ArgumentNullException("patrollingProfile");

            if (preset == null)
                throw new ArgumentNullException("preset");
            # endregion

            // Fields are set directly rather than through the setters, so construction, including
            // inside ReadDefinition, triggers no XML rewrite.
            _position = -1;
            Profile = patrollingProfile;
            _preset = preset;
            _waitTime = waitTime;
            _panSpeed = panSpeed;
            _tiltSpeed = tiltSpeed;
            _zoomSpeed = zoomSpeed;
            _expectedTransitionTimeToPreset = expectedTransitionTimeToPreset;
        }

        /// <summary>
        /// Internal so that only the profile numbers steps; it does not move the step within any
        /// list.
        /// </summary>
        internal void SetPosition(int position)
        { _position = position; }
    }

    /// <summary>
    /// Plain List subclass with no extra behavior; the profile keeps its positions in sync.
    /// </summary>
    public class PatrollingStepCollection : List<PatrollingStep>
    { }
}
