using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.Options.resources;

namespace VideoOS.RemoteClient.Application.UI.Options
{
    /// <summary>
    /// View model for the language page, holding the chosen culture and flow direction beside the
    /// values read at open so a pending change can be detected.
    /// </summary>
    internal class LanguageOptionComponentModel : INotifyPropertyChanged
    {
        private readonly List<Tuple<FlowDirectionOption, string>> _flowDirectionOptions = new List<Tuple<FlowDirectionOption, string>>();
        internal readonly CultureInfo _originalCultureSelection;
        internal Tuple<FlowDirectionOption, string> _originalFlowDirection;
        private readonly List<CultureInfo> _systemCultures = new List<CultureInfo>();
        private Tuple<FlowDirectionOption, string> _selectedFlowDirection;
        private CultureInfo _selectedCulture;

        /// <summary>
        /// Leaves every field unset, so members that read the cultures or flow direction must not
        /// be used on an instance built this way.
        /// </summary>
        public LanguageOptionComponentModel(LanguageControl lc)
        {
            // do not initialize - for unit test
        }

        /// <summary>
        /// When a forced language is set, nothing is initialized and the culture and flow direction
        /// fields stay null.
        /// </summary>
        public LanguageOptionComponentModel()
        {
            // do not initialize if there is forced language
            if (LanguageControl.ForcedLanguage != null)
                return;


            PopulateRtlOptionsData();

            // Falls back to the current UI culture when no language is stored in settings.
            _originalCultureSelection = LanguageControl.SettingsLanguage ?? CultureInfo.CurrentUICulture;
            _selectedCulture = _originalCultureSelection;
            _originalFlowDirection = SelectedFlowDirection =
                FlowDirectionOptions.FirstOrDefault(i => i.Item1 == LanguageControl.SelectedFlowDirectionOption) ??
                FlowDirectionObeyCulture;

            // populate language details in a background thread after initializing
            // the default empty set
            // 1. non-blocking UI - the possibly slow CultureInfo lookup will ne done in a background task while the rest of the UI loads
            // 2. safe read of original culture value to conclude if the user has changed the value
            Task.Factory.StartNew(() =>
            {
                // Runs off the UI thread, so the list is filled while the selector reads Count as
                // zero and stays disabled until the notifications below fire.
                PopulateLanguageOptionsData(SystemCultures, LanguageControl.SupportedLanguages);
                // Swaps in the list's own instance with the same LCID so the selector can match an
                // item; if none matches, the original object is kept.
                SelectedCulture = SystemCultures.FirstOrDefault(i => i.LCID == _originalCultureSelection.LCID) ?? _originalCultureSelection;
            })
                .GetAwaiter()
                .OnCompleted(() =>
                {
                    // update UI after background thread has completed - show resolved SystemCultures and SelectedCulture
                    OnPropertyChanged(nameof(SystemCultures));
                    // Setting SelectedCulture in the task raises its own notifications on the
                    // background thread; these repeat them after completion for bindings that need
                    // them.
                    OnPropertyChanged(nameof(SelectedCulture));
                    OnPropertyChanged(nameof(CanSelectLanguage));
                    OnPropertyChanged(nameof(IsRtlSelectorEnabled));
                });
        }

        private void PopulateRtlOptionsData()
        {
            _flowDirectionOptions.AddRange(new[]
            {
                new Tuple<FlowDirectionOption, string>(FlowDirectionOption.ObeyCultureInfo,
                    UI.Settings.resources.Strings.LanguageOptionItemFollowLanguage),
                new Tuple<FlowDirectionOption, string>(FlowDirectionOption.LeftToRight,
                    UI.Settings.resources.Strings.LanguageOptionItemForceLeftToRight),
            });
        }

        /// <summary>
        /// Clears and refills the target list: non-null cultures sorted by display name using
        /// ordinal comparison, then the default language always appended last, even when the input
        /// is empty.
        /// </summary>
        internal static void PopulateLanguageOptionsData(List<CultureInfo> targetList, IEnumerable<CultureInfo> availableLocalizations)
        {
            targetList.Clear();

            var systemCultureList = availableLocalizations.Where(i => i != null).ToList();
            systemCultureList.Sort((ci1, ci2) => string.Compare(ci1.DisplayName, ci2.DisplayName, StringComparison.Ordinal));

            targetList.AddRange(systemCultureList);
            // always add the default option at the end of the list
            targetList.Add(LanguageControl.DefaultLanguage); // add the default entry
        }

        public IList<Tuple<FlowDirectionOption, string>> FlowDirectionOptions => _flowDirectionOptions;

        public Tuple<FlowDirectionOption, string> SelectedFlowDirection
        {
            get => _selectedFlowDirection;
            set
            {
                if (_selectedFlowDirection == value)
                    return;
                _selectedFlowDirection = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(WarningMessageVisibility));
            }
        }

        public List<CultureInfo> SystemCultures => _systemCultures;

        public CultureInfo SelectedCulture
        {
            get => _selectedCulture;
            set
            {
                if (Equals(value, _selectedCulture))
                    return;
                // reset flow direction selection so that possible left-to-right force
                // doesn't mess with the right-to-left
                _selectedCulture = value;
                // Any culture change resets the direction to follow the language, so a forced
                // left-to-right choice never carries over to a newly picked language.
                SelectedFlowDirection = FlowDirectionObeyCulture;
                OnPropertyChanged();
                OnPropertyChanged(nameof(WarningMessageVisibility));
                OnPropertyChanged(nameof(IsRtlSelectorEnabled));
            }
        }

        /// <summary>
        /// Relies on the follow-language entry being added first in the option list.
        /// </summary>
        private Tuple<FlowDirectionOption, string> FlowDirectionObeyCulture => FlowDirectionOptions[0];

        /// <summary>
        /// Compares by LCID and option kind rather than by reference, so reselecting the original
        /// values hides the notice again.
        /// </summary>
        public Visibility WarningMessageVisibility =>
            _originalCultureSelection.LCID == SelectedCulture.LCID &&
            _originalFlowDirection.Item1 == SelectedFlowDirection.Item1
                ? Visibility.Hidden
                : Visibility.Visible;

        /// <summary>
        /// Disable the language selector before entire list of cultures has been loaded (asynchroniously).
        /// Is reverted automatically after list is loaded.
        /// </summary>
        public bool CanSelectLanguage => SystemCultures.Count > 0;

        /// <summary>
        /// Direction can only be forced for right-to-left cultures, and only once the list has
        /// loaded.
        /// </summary>
        public bool IsRtlSelectorEnabled => CanSelectLanguage && SelectedCulture.TextInfo.IsRightToLeft;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
