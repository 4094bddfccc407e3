/*
 * View model for an interval picker combo box. It holds the option list, the selected index and
 * option, the custom from/to times and the summary text with its tooltip. Choosing a normal option
 * raises SelectedIntervalOptionIndexChanged at once. Choosing the custom option instead sets
 * IsCustomIntervalExpected and remembers the prior index. The accept command then raises the
 * event, and the cancel command restores the prior option. SelectIntervalOptions must be assigned
 * before the index or option setters, or SetEffectiveInterval, are used.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;

using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock.SelectIntervalComboBoxControl
{
    public class SelectIntervalComboBoxModel : ViewModelBase
    {
        /// <summary>
        /// Starts with an empty handler, so Invoke below never runs on a null delegate.
        /// </summary>
        public event EventHandler SelectedIntervalOptionIndexChanged = delegate { };

        private string _timeIntervalText;
        private string _timeIntervalTextToolTip;
        private bool _isCustomIntervalExpected;
        private DateTime _customIntervalFromTime;
        private DateTime _customIntervalToTime;

        private int _selectedIntervalOptionIndex;
        /// <summary>
        /// Starts at 0, so cancelling a custom interval with no earlier selection recorded returns
        /// to the first option.
        /// </summary>
        private int _previousSelectedIntervalOptionIndex;
        private SelectIntervalOption _selectedIntervalOption;

        public SelectIntervalComboBoxModel()
        {
            // The default custom range runs from the start of yesterday to now.
            _customIntervalFromTime = DateTime.Now.Date.AddDays(-1);
            _customIntervalToTime = DateTime.Now;

            AcceptCustomIntervalCommand = new DelegateCommand(o => { AcceptCustomInterval(); });
            CancelCustomIntervalCommand = new DelegateCommand(o => { CancelCustomInterval(); });
        }

        public ICommand AcceptCustomIntervalCommand { get; private set; }
        public ICommand CancelCustomIntervalCommand { get; private set; }

        // Text intervals
        public List<SelectIntervalOption> SelectIntervalOptions { get; set; }

        public int SelectedIntervalOptionIndex
        {
            get => _selectedIntervalOptionIndex;
            set
            {
                // Captured before SetProperty overwrites the field; it is the index to restore if
                // the custom range is cancelled.
                var previous = _selectedIntervalOptionIndex;

                if (SetProperty(ref _selectedIntervalOptionIndex, value, () => SelectedIntervalOptionIndex))
                {
                    // A negative index, such as -1 from IndexOf for an unknown option, changes the
                    // value but raises nothing.
                    if (_selectedIntervalOptionIndex >= 0)
                    {
                        if (SelectIntervalOptions[_selectedIntervalOptionIndex].IsCustomInterval)
                        {
                            // Special: Custom range
                            _previousSelectedIntervalOptionIndex = previous;
                            IsCustomIntervalExpected = true;
                        }
                        else
                        {
                            // Non-custom choices notify listeners immediately; the custom option
                            // waits for AcceptCustomInterval.
                            SelectedIntervalOptionIndexChanged.Invoke(this, new EventArgs());
                        }
                    }
                }
            }
        }

        public SelectIntervalOption SelectedIntervalOption
        {
            get => _selectedIntervalOption;
            set
            {
                // Matches by DisplayName, so a different instance with the same name resolves to
                // the list's own instance. A null value or an unknown name stores null.
                SetProperty(ref _selectedIntervalOption, SelectIntervalOptions.FirstOrDefault(x => x.DisplayName == value?.DisplayName), () => SelectedIntervalOption);
                // Keeps the index in step with the option; a null option gives -1. Setting the
                // index also triggers the custom-range and event logic above.
                SelectedIntervalOptionIndex = SelectIntervalOptions.IndexOf(_selectedIntervalOption);
            }
        }

        public bool IsCustomIntervalExpected
        {
            get => _isCustomIntervalExpected;
            set => SetProperty(ref _isCustomIntervalExpected, value, () => IsCustomIntervalExpected);
        }

        // Custom time interval
        public DateTime CustomIntervalFromTime
        {
            get => _customIntervalFromTime;
            set => SetProperty(ref _customIntervalFromTime, value, () => CustomIntervalFromTime);
        }

        public DateTime CustomIntervalToTime
        {
            get => _customIntervalToTime;
            set => SetProperty(ref _customIntervalToTime, value, () => CustomIntervalToTime);
        }

        public string TimeIntervalText
        {
            get => _timeIntervalText;
            set => SetProperty(ref _timeIntervalText, value, () => TimeIntervalText);
        }

        public string TimeIntervalTextToolTip
        {
            get => _timeIntervalTextToolTip;
            set => SetProperty(ref _timeIntervalTextToolTip, value, () => TimeIntervalTextToolTip);
        }

        /// <summary>
        /// Indexes SelectIntervalOptions with the current index, so it needs a valid selection.
        /// </summary>
        public void SetEffectiveInterval(DateTime fromTime, DateTime toTime, int maxFilterCustomStringWidth)
        {
            // DateTime.MinValue and MaxValue mark an open end and are shown as an empty string
            // instead of a converted time.
            var t1 = (fromTime > DateTime.MinValue && fromTime < DateTime.MaxValue) ? Application.ControllerManager.ApplicationController.TimeZoneManager.ConvertAndFormat("G", fromTime) : string.Empty;
            var t2 = (toTime > DateTime.MinValue && toTime < DateTime.MaxValue) ? Application.ControllerManager.ApplicationController.TimeZoneManager.ConvertAndFormat("G", toTime) : string.Empty;

            if (SelectIntervalOptions[_selectedIntervalOptionIndex].IsCustomInterval == false)
            {
                TimeIntervalText = _selectedIntervalOption.DisplayName;
                TimeIntervalTextToolTip = _selectedIntervalOption.DisplayName;
            }
            else
            {
                // The visible text is shortened to maxFilterCustomStringWidth characters, while
                // the tooltip keeps the full formatted range.
                TimeIntervalText = TruncateForDisplay(string.Format(CultureInfo.CurrentCulture, Strings.CustomTimeIntervalText, t1, t2), maxFilterCustomStringWidth);
                TimeIntervalTextToolTip = string.Format(CultureInfo.CurrentCulture, Strings.CustomTimeIntervalText, t1, t2);
            }
        }

        /// <summary>
        /// Cuts at the last space within the first length characters and appends " ...". For
        /// example, "alpha beta gamma" with length 12 gives "alpha beta ...". The result can be up
        /// to three characters longer than length. If no space lies after the first character, the
        /// value is returned untouched even when it is too long.
        /// </summary>
        private string TruncateForDisplay(string value, int length)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            var returnValue = value;

            if (value.Length > length)
            {
                var tmp = value.Substring(0, length);

                if (tmp.LastIndexOf(' ') > 0)
                {
                    returnValue = tmp.Substring(0, tmp.LastIndexOf(' ')) + " ...";
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Closes the custom editor and raises the notification that was held back when the custom
        /// option was chosen.
        /// </summary>
        private void AcceptCustomInterval()
        {
            IsCustomIntervalExpected = false;
            SelectedIntervalOptionIndexChanged.Invoke(this, new EventArgs());
        }

        private void CancelCustomInterval()
        {
            IsCustomIntervalExpected = false;

            // Routed through the SelectedIntervalOption setter, so the index is reset and the
            // event fires when the restored option is not custom. A negative saved index clears
            // the selection.
            SelectedIntervalOption = _previousSelectedIntervalOptionIndex >= 0 ? SelectIntervalOptions[_previousSelectedIntervalOptionIndex] : null;
        }
    }
}
