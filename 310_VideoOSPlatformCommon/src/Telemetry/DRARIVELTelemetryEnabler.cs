/*
 * Decides whether telemetry may be sent by reading the privacy setting of the master site. It
 * caches the answer and re-reads it at most once per RetryDelay. IsTelemetryEnabled drives the
 * cycle: when the interval has passed and failures are within MaxConsecutiveErrors, it calls
 * LookUpCollectTelemetry, which asks the IPrivacySettingWrapper and counts consecutive failures.
 * On the failure that reaches the limit, PrepareForRetryAfterDelay backdates the last-check time
 * so the next read comes after RetryOnErrorDelay instead. The defaults are one hour, one error and
 * one minute.
 */
using System;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Telemetry;

namespace VideoOS.Platform.Common.Telemetry
{
    /// <summary>
    /// Performs checks of privacy settings
    /// </summary>
    public class DRARIVELTelemetryEnabler : ITelemetryEnabler
    {
        private readonly DRARIVELTelemetryEnablerSettings _settings;
        private readonly IPrivacySettingWrapper _privacySettingsWrapper;
        private bool _isTelemetryEnabled;
        private int _callsFailedConsecutively;
        /// <summary>
        /// MinValue ensures the first read of IsTelemetryEnabled always queries the setting.
        /// </summary>
        private DateTime _lastCheckOfAPITelemetry = DateTime.MinValue;

        public DRARIVELTelemetryEnabler()
        {
            _settings = new DRARIVELTelemetryEnablerSettings();
            _privacySettingsWrapper = new PrivacySettingWrapper();
        }

        /// <summary>
        /// Constructor to allow rigged code (unit test)
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="privacySettingWrapper">Internal wrapper for the Privacy Telemetry Settings</param>
        internal DRARIVELTelemetryEnabler(DRARIVELTelemetryEnablerSettings settings, IPrivacySettingWrapper privacySettingWrapper)
        {
            _settings = settings;
            _privacySettingsWrapper = privacySettingWrapper;
        }

        /// <summary>
        /// Boolean to indicate whether data is allowed
        /// </summary>
        public bool IsTelemetryEnabled
        {
            get
            {
                // Trace with the defaults: the first call queries and fails, the count becomes 1,
                // and a retry is scheduled one minute out. If that retry also fails, the count
                // becomes 2 and exceeds the limit. From then on the setting is not queried again,
                // and the cached false is returned.
                if ( _lastCheckOfAPITelemetry.Add(_settings.RetryDelay) < DateTime.Now && _callsFailedConsecutively <= _settings.MaxConsecutiveErrors)
                {
                    // The time is stamped before the lookup, so a failing lookup can still
                    // overwrite it with the shorter retry time.
                    _lastCheckOfAPITelemetry = DateTime.Now;
                    _isTelemetryEnabled = LookUpCollectTelemetry();
                }
                return _isTelemetryEnabled;
            }
        }
       
        private bool LookUpCollectTelemetry()
        {
            try
            {
                bool result = _privacySettingsWrapper.GetCollectTelemetryEnabled();
                _callsFailedConsecutively = 0;
                return result;
            }
            catch
            {
                _callsFailedConsecutively++;

                if (_callsFailedConsecutively == _settings.MaxConsecutiveErrors)
                {
                    PrepareForRetryAfterDelay();
                }
            }
            return false;
        }

        private void PrepareForRetryAfterDelay()
        {
            _lastCheckOfAPITelemetry = DateTime.Now.Subtract(_settings.RetryDelay).Add(_settings.RetryOnErrorDelay);
        }
    }


    internal class DRARIVELTelemetryEnablerSettings
    {
        internal TimeSpan RetryDelay = TimeSpan.FromHours(1);
        internal int MaxConsecutiveErrors = 1;
        internal TimeSpan RetryOnErrorDelay = TimeSpan.FromMinutes(1);
    }


    /// <summary>
    /// Class to help with unit test as the Privacy SEttings
    /// seems to work as implementation directly referencing static members but trying to change it meant this class is needed
    /// </summary>
    internal class PrivacySettingWrapper : IPrivacySettingWrapper
    {
        public bool GetCollectTelemetryEnabled()
        {
            var privacySetting = new ToolOptionPrivacySetting(EnvironmentManager.Instance.MasterSite.ServerId,
                $"ToolOption[{ToolOptionFolder.PrivacySettingsToolOptionId}]");
            return privacySetting.CollectTelemetryEnabled;
        }
    }
}
