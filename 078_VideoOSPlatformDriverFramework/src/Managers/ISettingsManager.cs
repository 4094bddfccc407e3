/*
 * Keeps one store of settings. UpdateSettings merges incoming settings into it and may raise
 * OnSettingsChanged; GetSetting finds a stored setting by matching and by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.DriverFramework.Data.Settings;
using VideoOS.Platform.DriverFramework.Utilities;

namespace VideoOS.Platform.DriverFramework.Managers
{
    public interface ISettingsManager
    {
        event EventHandler<SettingsChangedEventArgs> OnSettingsChanged;

        T GetSetting<T>(T matchSetting) where T : ISetting;

        void UpdateSettings(ICollection<ISetting> settings);

        void UpdateSettings(ICollection<ISetting> settings, bool notify);
    }

    internal class SettingsManager : ISettingsManager
    {
        /// <summary>
        /// Starts with an empty handler so the event can be raised without a null check.
        /// </summary>
        public event EventHandler<SettingsChangedEventArgs> OnSettingsChanged = (d, s) => { };

        private readonly ICollection<ISetting> _settings = new List<ISetting>();

        public SettingsManager(Container container)
        {
            Container = container;
        }

        public Container Container { get; private set; }

        public void UpdateSettings(ICollection<ISetting> settings)
        {            
            UpdateSettings(settings, true);
        }

        public void UpdateSettings(ICollection<ISetting> settings, bool notify)
        {
            settings.NullCheck("settings");

            foreach (var setting in settings)
            {
                // SingleOrDefault throws if two stored settings match the same incoming one. When
                // none matches, the incoming object itself is stored, so a second match in the
                // same batch updates that object.
                var typedSetting = _settings.SingleOrDefault(s => s.Matches(setting));

                if (typedSetting != null)
                {
                    typedSetting.Update(setting.Value);
                }
                else
                {
                    _settings.Add(setting);
                }
            }

            if (notify)
            {
                // The event fires only for a non-empty batch. It carries the incoming settings,
                // not the stored objects that were updated.
                if (settings.Any())
                {
                    OnSettingsChanged(this, new SettingsChangedEventArgs(settings));
                }
            }
        }

        public T GetSetting<T>(T matchSetting) where T : ISetting
        {
            matchSetting.NullCheck("matchSetting");

            // Settings of other types are skipped even if they match. With no match the result is
            // default(T), which is null for reference types.
            return _settings.OfType<T>().SingleOrDefault(s => s.Matches(matchSetting));
        }
    }
}
