#region

using System;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.Managers;
using VideoOS.Utilities.DateTimeHelper;
using VideoOS.Utilities.Validation;
using OptionChangedEventArgs = VideoOS.RemoteClient.Application.Data.Options.OptionChangedEventArgs;
using EnumOption = VideoOS.RemoteClient.Application.Data.Options.EnumOption;

#endregion

namespace VideoOS.RemoteClient.Application.Managers.TimeZone
{
    /// <summary>
    /// Keeps track of the selected time zone and provides date, time and date-time facilities, which take the currently
    /// selected time zone into account.
    /// </summary>
    public class TimeZoneManager
    {
        /// <summary>
        /// This TimeZoneManager will make callbacks using this controller manager.
        /// </summary>
        [NotNull]
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Reads and writes here are not locked, so callers are expected to use one thread.
        /// </summary>
        private System.TimeZoneInfo _selectedTimeZone;

        public event EventHandler<TimeZoneChangedEventArgs> SelectedTimeZoneChanged;

        /// <summary>
        /// TimeZone that is currently selected by the user.
        /// </summary>
        public System.TimeZoneInfo SelectedTimeZone
        {
            get { return _selectedTimeZone; }
            internal set
            {
                // Reference comparison: the same TimeZoneInfo instance raises no event, while an
                // equal but separate instance does.
                if (ReferenceEquals(value, _selectedTimeZone))
                {
                    return;
                }

                // The event arguments are built before the field is overwritten so they hold the
                // previous zone.
                TimeZoneChangedEventArgs timeZoneChangedEventArgs = new TimeZoneChangedEventArgs(_selectedTimeZone, value);
                _selectedTimeZone = value;
                OnSelectedTimeZoneChanged(timeZoneChangedEventArgs);
            }
        }

        /// <summary>
        /// The TimeZone of the server that the user is currently logged in to.
        /// </summary>
        public System.TimeZoneInfo MasterServerTimeZone { get; private set; }

        public TimeZoneManager([NotNull] IControllerManager controllerManager) : this()
        {
            controllerManager.NullCheck();

            _controllerManager = controllerManager;
            // Login, option loading and changes to either time zone option all recompute the
            // selection.
            _controllerManager.ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
            _controllerManager.ApplicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
        }

        /// <summary>
        /// Constructor for unit testing.
        /// </summary>
        public TimeZoneManager()
        {
            // With no controller manager both zones stay local, and SelectTimeZone keeps them
            // local.
            _selectedTimeZone = System.TimeZoneInfo.Local;
            MasterServerTimeZone = System.TimeZoneInfo.Local;
        }

        public void Initialize()
        {
            SelectTimeZone();
        }

        private void ApplicationController_LoginStateChangedEvent(object sender, LoginStateChangedEventArgs e)
        {
            SelectTimeZone();
        }

        private void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            SelectTimeZone();
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(OptionId.TimeZone) || e.HasOptionChanged(OptionId.CustomTimeZone))
            {
                SelectTimeZone();
            }
        }

        /// <summary>
        /// Sets the TimeZone of the server to which the user has most recently connected. Then it sets the selected TimeZone
        /// based upon the selected SelectedTimeZoneOption, the custom TimeZone, the local TimeZone and the MasterServerTimeZone.
        /// </summary>
        private void SelectTimeZone()
        {
            // When logged out, the server zone reverts to local so a later login never reuses the
            // last server's zone.
            if (_controllerManager == null || !_controllerManager.ApplicationController.LoggedIn)
            {
                SelectedTimeZone = TimeZoneInfo.Local;
                MasterServerTimeZone = TimeZoneInfo.Local;
                return;
            }

            // The server zone is resolved first because the ServerTimeZone option copies it.
            SelectMasterServerTimeZone();
            SelectTimeZoneFromOptions();
        }

        private void SelectMasterServerTimeZone()
        {
            try
            {
                var serverId = _controllerManager.ServerCommandController.MasterServerTimeZoneId;
                // An empty id leaves the previous MasterServerTimeZone as it was.
                if (!string.IsNullOrEmpty(serverId))
                {
                    MasterServerTimeZone = System.TimeZoneInfo.FindSystemTimeZoneById(serverId);
                }
            }
            catch (TimeZoneNotFoundException)
            {
                MasterServerTimeZone = System.TimeZoneInfo.Local;
            }
            catch (InvalidTimeZoneException)
            {
                MasterServerTimeZone = System.TimeZoneInfo.Local;
            }
        }

        private void SelectTimeZoneFromOptions()
        {
            var optionManager = _controllerManager.ApplicationController.OptionManager;

            var selectedTimeZoneOption = optionManager.GetOption(OptionId.TimeZone) as EnumOption;
            // Both options must be present and of these types; otherwise the null-forgiving access
            // throws.
            var selectedTimeZone = (OptionTimeZone)selectedTimeZoneOption!.Value;

            var customTimeZoneOption = optionManager.GetOption(OptionId.CustomTimeZone) as CustomTimeZoneOption;
            var customTimeZone = customTimeZoneOption!.Value;

            switch (selectedTimeZone)
            {
                case OptionTimeZone.MasterServer:
                    SelectedTimeZone = MasterServerTimeZone;
                    break;

                case OptionTimeZone.Utc:
                    SelectedTimeZone = System.TimeZoneInfo.Utc;
                    break;

                case OptionTimeZone.Custom:
                    SelectedTimeZone = customTimeZone;
                    break;

                // Any value not listed, including the local choice, selects local time.
                default:
                    SelectedTimeZone = System.TimeZoneInfo.Local;
                    break;
            }
        }

        protected virtual void OnSelectedTimeZoneChanged(TimeZoneChangedEventArgs e)
        {
            // Copied to a local so a handler removed on another thread cannot null it between
            // check and call.
            EventHandler<TimeZoneChangedEventArgs> handler = SelectedTimeZoneChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <param name="formatPattern">Formatting pattern. For more details, see
        /// VideoOS.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat.</param>
        /// <param name="input">The date time to be formatted.</param>
        /// <returns>The formatted string.</returns>
        public string ConvertAndFormat(string formatPattern, DateTime input)
        {
            return DateTimeFormatter.ConvertAndFormat(formatPattern, _selectedTimeZone, input);
        }

        /// <param name="formatPattern">Formatting pattern. For more details, see
        /// VideoOS.Utilities.DateTimeHelper.DateTimeFormatter.ConvertAndFormat.</param>
        /// <param name="input">The date time to be formatted.</param>
        /// <param name="injectMilliseconds">Sets the milliseconds information in the returned string after the seconds part
        /// and before the UTC offset.</param>
        /// <param name="injectOffset">Adds the UTC offset to the returned string after seconds (or milliseconds, if they have
        /// been injected).</param>
        /// <returns>The formatted string.</returns>
        public string ConvertAndFormat(string formatPattern, DateTime input, bool injectMilliseconds, bool injectOffset)
        {
            return DateTimeFormatter.ConvertAndFormat(formatPattern, _selectedTimeZone, input, injectMilliseconds, injectOffset);
        }

        /// <param name="input">The string containing a date-time to be parsed. Time zone information within the string may
        /// be ignored, and instead the provided time zone will be assumed.</param>
        /// <returns>A date-time object corresponding to the input converted to UTC.</returns>
        public DateTime ParseAndConvertToUtc(string input)
        {
            return DateTimeParser.ParseAndConvertToUtc(input, _selectedTimeZone);
        }

        /// <param name="input">The string containing a date-time to be parsed. Time zone information within the string may
        /// be ignored, and instead the provided time zone will be assumed.</param>
        /// <returns>A date-time object corresponding to the input converted to local time.</returns>
        public DateTime ParseAndConvertToLocal(string input)
        {
            return DateTimeParser.ParseAndConvertToLocal(input, _selectedTimeZone);
        }

        /// <param name="input">The string containing a date-time to be parsed. Time zone information within the string may
        /// be ignored, and instead the provided time zone will be assumed.</param>
        /// <param name="utcTime">A date-time object corresponding to the input converted to UTC.</param>
        /// <returns>True, if the conversion succeeds, otherwise false.</returns>
        public bool TryParseAndConvertToUtc(string input, out DateTime utcTime)
        {
            return DateTimeParser.TryParseAndConvertToUtc(input, _selectedTimeZone, out utcTime);
        }

        /// <param name="input">The string containing a date-time to be parsed. Time zone information within the string may
        /// be ignored, and instead the provided time zone will be assumed.</param>
        /// <param name="localTime">A date-time object corresponding to the input converted to local time.</param>
        /// <returns>True, if the conversion succeeds, otherwise false.</returns>
        public bool TryParseAndConvertToLocal(string input, out DateTime localTime)
        {
            return DateTimeParser.TryParseAndConvertToLocal(input, _selectedTimeZone, out localTime);
        }

        /// <summary>
        /// This class implements the UI.Common.Managers.ITimeZoneManager interface for easy use in common UI controls.
        /// </summary>
        internal class TimeZoneManagerAdapter : ITimeZoneManager
        {
            private readonly TimeZoneManager _timeZoneManager;

            /// <summary>
            /// Starts with an empty handler so it can be raised without a null check.
            /// </summary>
            public event EventHandler TimeZoneChanged = delegate { };

            public TimeZoneManagerAdapter(TimeZoneManager timeZoneManager)
            {
                _timeZoneManager = timeZoneManager;
                // Subscribes to the manager, which then keeps this adapter alive for its own
                // lifetime.
                _timeZoneManager.SelectedTimeZoneChanged += _timeZoneManager_SelectedTimeZoneChanged;
            }

            public string ConvertAndFormat(string formatPattern, DateTime input)
            {
                return _timeZoneManager.ConvertAndFormat(formatPattern, input);
            }

            public string ConvertAndFormat(string formatPattern, DateTime input, bool injectMilliseconds, bool injectOffset)
            {
                return _timeZoneManager.ConvertAndFormat(formatPattern, input, injectMilliseconds, injectOffset);
            }

            public DateTime ParseAndConvertToLocal(string input)
            {
                return _timeZoneManager.ParseAndConvertToLocal(input);
            }

            public DateTime ParseAndConvertToUtc(string input)
            {
                return _timeZoneManager.ParseAndConvertToUtc(input);
            }

            public System.TimeZoneInfo SelectedTimeZone
            {
                get { return _timeZoneManager.SelectedTimeZone; }
            }

            public bool TryParseAndConvertToLocal(string input, out DateTime localTime)
            {
                return _timeZoneManager.TryParseAndConvertToLocal(input, out localTime);
            }

            public bool TryParseAndConvertToUtc(string input, out DateTime utcTime)
            {
                return _timeZoneManager.TryParseAndConvertToUtc(input, out utcTime);
            }

            private void _timeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
            {
                TimeZoneChanged(this, EventArgs.Empty);
            }
        }
    }
}
