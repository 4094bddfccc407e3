/*
 * View model for the language settings page, where the user picks a UI language from the supported
 * cultures and a flow-direction choice. The constructor records the stored choices as originals
 * and fills the flow-direction list at once. The culture list is filled on a background task, and
 * change notifications are raised when that task completes. Choosing a culture resets flow
 * direction to follow-language and refreshes the restart warning and the RTL selector state.
 * TrySaveChanges writes only the values that differ from the originals. The static display-name
 * formatter is shared with the value converter at the end of the file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Threading.Tasks;

using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.UI.Settings.resources;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Common;

namespace VideoOS.RemoteClient.Application.UI.Settings
{
    internal class LanguageOptionComponentViewModel : ViewModelBase, IOptionsPanelWPFComponent, IAutomationTestVisible
    {
        /// <summary>
        /// The view is created on first request and dropped by CloseOptionsUserControl.
        /// </summary>
        private UserControl _languageOptionComponent;
        
        /// <summary>
        /// The follow-language entry must stay first, because FlowDirectionObeyCulture reads index
        /// 0.
        /// </summary>
        [NotNull]
        private readonly List<Tuple<FlowDirectionOption, string>> _flowDirectionOptions =
            new List<Tuple<FlowDirectionOption, string>>();

        private Tuple<FlowDirectionOption, string> _selectedFlowDirection;
        /// <summary>
        /// Filled on a background task; the list's change notification is raised only after that
        /// task finishes.
        /// </summary>
        public List<CultureInfo> _systemCultures = new List<CultureInfo>();

        [NotNull]
        private CultureInfo _selectedCulture;
        /// <summary>
        /// Baselines for the warning and for TrySaveChanges; they stay null when a forced language
        /// makes the constructor return early.
        /// </summary>
        [NotNull] internal readonly CultureInfo _originalCultureSelection;
        [NotNull] internal Tuple<FlowDirectionOption, string> _originalFlowDirection;

        /// <summary>
        /// Leaves every member at its default: Id stays Guid.Empty and neither list is filled.
        /// </summary>
        public LanguageOptionComponentViewModel(LanguageControl lc)
        {
        }

        public LanguageOptionComponentViewModel()
        {
            Id = Guid.NewGuid();
            // With a forced language, both option lists stay empty and the originals stay null, so
            // CanSelectLanguage is false and saving writes nothing.
            if (LanguageControl.ForcedLanguage != null)
                return;

            PopulateRtlOptionsData();

            // Falls back to the current UI culture when the stored language name matches no known
            // language.
            _originalCultureSelection =
                LanguageControl.LookupLanguage(ApplicationSettings.ApplicationLanguage) ?? CultureInfo.CurrentUICulture;
            // Restores the stored flow-direction option, or follow-language when none matches.
            _originalFlowDirection = SelectedFlowDirection = FlowDirectionOptions.FirstOrDefault(i =>
                                                                  i.Item1 ==
                                                                  LanguageControl.LookupFlowDirectionOption(
                                                                      ApplicationSettings.FlowDirectionOption)) ??
                                                              FlowDirectionObeyCulture;
            // Writing the field bypasses the setter, so the flow direction just restored is not
            // reset to follow-language.
            _selectedCulture = _originalCultureSelection; // make sure it is set before async call result
            var __ = Task.Factory.StartNew(() =>
            {
                PopulateLanguageOptionsData(SystemCultures, LanguageControl.SupportedLanguages);
                // Matches by LCID so that the list's own instance becomes selected, and keeps the
                // original culture when it is not among the supported ones.
                SelectedCulture = SystemCultures.FirstOrDefault(i => i.LCID == _originalCultureSelection.LCID) ??
                                   _originalCultureSelection;
            });
            // TaskAwaiter.OnCompleted resumes on the constructing thread's synchronization context
            // when there is one.
            __.GetAwaiter().OnCompleted(() =>
            {
                // notify these afterwards to avoid locking UI thread
                OnPropertyChanged(nameof(SystemCultures));
                OnPropertyChanged(nameof(SelectedCulture));
                OnPropertyChanged(nameof(CanSelectLanguage));
                OnPropertyChanged(nameof(IsRtlSelectorEnabled));
            });
        }

        private void PopulateRtlOptionsData()
        {
            FlowDirectionOptions.AddRange(new[]
            {
                new Tuple<FlowDirectionOption, string>(FlowDirectionOption.ObeyCultureInfo,
                    Strings.LanguageOptionItemFollowLanguage),
                new Tuple<FlowDirectionOption, string>(FlowDirectionOption.LeftToRight,
                    Strings.LanguageOptionItemForceLeftToRight)
            });
        }

        /// <summary>
        /// Clears the target, drops null entries and sorts the rest by language name with ordinal
        /// comparison. Names in the "(Lang (Region" form lose their leading parenthesis first:
        /// "(Français (France" has no ')', so IndexOf gives -1, Substring(1) runs, and the entry
        /// sorts as "Français (France".
        /// </summary>
        internal static void PopulateLanguageOptionsData([NotNull] List<CultureInfo> targetList, [NotNull] IEnumerable<CultureInfo> availableLocalizations)
        {
            targetList.Clear();
            var resultCollection = availableLocalizations.Where(i => i != null).ToList();

            resultCollection.Sort(delegate(CultureInfo ci1, CultureInfo ci2)
            {
                string l = ToDisplayName(ci1);
                string r = ToDisplayName(ci2);

                if (l.StartsWith("("))
                {
                    l = l.Substring(l.IndexOf(')') + 2);
                }

                if (r.StartsWith("("))
                {
                    r = r.Substring(r.IndexOf(')') + 2);
                }

                return string.Compare(l, r, StringComparison.Ordinal);
            });

            targetList.AddRange(resultCollection);
        }

        /// <summary>
        /// Builds "Language (Region)" from native names: the first word of the culture's native
        /// name, cut at any '(' and given an upper-case first letter, plus the region's native
        /// name. For example, "français (France)" gives "Français (France)". A null culture gives
        /// an empty string, which the converter relies on.
        /// </summary>
        public static string ToDisplayName([NotNull] CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
                return string.Empty;

            var sb = new StringBuilder();
            // RegionInfo built from an LCID throws for neutral cultures, so every supported
            // language must be a specific culture.
            var currentRegion = new RegionInfo(cultureInfo.LCID);
            var currentRegionDisplayName = currentRegion.NativeName;
            var currentCultureDisplayName = cultureInfo.NativeName.Split(' ')[0].Split('(')[0];
            // https://msdn.microsoft.com/en-us/library/ee825488(v=cs.20).aspx
            currentCultureDisplayName = char.ToUpper(currentCultureDisplayName[0], CultureInfo.CurrentCulture) +
                                        currentCultureDisplayName.Substring(1);

            // The "(Lang (Region" form is used when the culture shares the UI's text direction and
            // left-to-right is forced, or when the directions differ and it is not forced; all
            // other cases get "Lang (Region)".
            if (cultureInfo.TextInfo.IsRightToLeft == CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                if (ApplicationSettings.FlowDirectionOption == nameof(FlowDirectionOption.LeftToRight))
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} ({1}", currentCultureDisplayName,
                        currentRegionDisplayName));
                }
                else
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "{0} ({1})", currentCultureDisplayName,
                        currentRegionDisplayName));
                }
            }
            else
            {
                if (ApplicationSettings.FlowDirectionOption == nameof(FlowDirectionOption.LeftToRight))
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "{0} ({1})", currentCultureDisplayName,
                        currentRegionDisplayName));
                }
                else
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} ({1}", currentCultureDisplayName,
                        currentRegionDisplayName));
                }
            }

            return sb.ToString();
        }

        public List<Tuple<FlowDirectionOption, string>> FlowDirectionOptions
        {
            get { return _flowDirectionOptions; }
        }

        public Tuple<FlowDirectionOption, string> SelectedFlowDirection
        {
            get { return _selectedFlowDirection; }
            set { SetProperty(ref _selectedFlowDirection, value); }
        }

        public List<CultureInfo> SystemCultures
        {
            get { return _systemCultures; }
        }

        public CultureInfo SelectedCulture
        {
            get { return _selectedCulture; }
            set
            {
                if (SetProperty(ref _selectedCulture, value))
                {
                    // Any new culture resets flow direction to follow-language and refreshes the
                    // dependent properties.
                    SelectedFlowDirection = FlowDirectionObeyCulture;
                    OnPropertyChanged(nameof(this.WarningMessageVisibility));
                    OnPropertyChanged(nameof(IsRtlSelectorEnabled));
                }
            }
        }

        private Tuple<FlowDirectionOption, string> FlowDirectionObeyCulture
        {
            get { return FlowDirectionOptions[0]; }
        }

        /// <summary>
        /// Hidden, which keeps its layout space, when both the culture (compared by LCID) and the
        /// flow option equal the originals; otherwise Visible.
        /// </summary>
        public Visibility WarningMessageVisibility
        {
            get
            {
                return (_originalCultureSelection.LCID == SelectedCulture.LCID &&
                        _originalFlowDirection.Item1 == SelectedFlowDirection.Item1)
                    ? Visibility.Hidden
                    : Visibility.Visible;
            }
        }

        public bool CanSelectLanguage
        {
            get { return SystemCultures.Count > 0; }
        }

        /// <summary>
        /// The flow-direction choice is only offered once the culture list is loaded and the
        /// selected culture is right-to-left.
        /// </summary>
        public bool IsRtlSelectorEnabled
        {
            get { return CanSelectLanguage && SelectedCulture.TextInfo.IsRightToLeft; }
        }

        public Guid Id { get; }
        public bool OptionsEnabled
        {
            get { return true; }
        }

        public string OptionsTitle
        {
            get { return Strings.LanguageOptionComponentTitle; }
        }

        public string AutomationId
        {
            get { return "_languageOptions"; }
        }

        /// <summary>
        /// Returns the cached view, or builds one bound to this instance after the cache was
        /// cleared.
        /// </summary>
        public System.Windows.Controls.UserControl GetOptionsUserControl()
        {
            if (_languageOptionComponent == null)
            {
                _languageOptionComponent = new LanguageOptionComponent(this);
            }
            return _languageOptionComponent;
        }

        
        /// <summary>
        /// Always returns true with an empty message. The culture is stored by Name, such as
        /// "fr-FR", and the flow option by enum name, which is the form ToDisplayName compares
        /// against.
        /// </summary>
        public bool TrySaveChanges(out string errorMessage)
        {
            errorMessage = string.Empty;

            if (_originalCultureSelection == null)
                return true;

            if (_originalCultureSelection.LCID != SelectedCulture.LCID)
            {
                ApplicationSettings.ApplicationLanguage = SelectedCulture.Name;
            }

            if (_originalFlowDirection.Item1 != SelectedFlowDirection.Item1)
            {
                ApplicationSettings.FlowDirectionOption = SelectedFlowDirection.Item1.ToString();
            }

            return true;
        }

        public void CloseOptionsUserControl()
        {
            _languageOptionComponent = null;
        }

        public bool ShowHelp()
        {
            Controllers.ApplicationController.ApplicationController.ShowHelp(15);
            return true;
        }
    }

    /// <summary>
    /// One-way converter: values that are not CultureInfo become null and display as an empty
    /// string, and ConvertBack throws.
    /// </summary>
    public class LanguageDisplayNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var cultureInfo = value as CultureInfo;
            return LanguageOptionComponentViewModel.ToDisplayName(cultureInfo);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
