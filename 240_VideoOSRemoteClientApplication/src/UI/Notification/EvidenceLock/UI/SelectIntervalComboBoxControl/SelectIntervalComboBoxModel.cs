/*
 * Drives a combo box of preset intervals plus a custom-interval entry. Picking a preset raises
 * SelectedIntervalOptionIndexChanged at once; picking the custom entry instead remembers the prior
 * index and sets IsCustomIntervalExpected, and the event waits for the accept or cancel command.
 * Accept clears the index to -1 and raises the event; cancel reverts to the remembered index,
 * which raises it if that index is a preset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Notification.EvidenceLock.UI.SelectIntervalComboBoxControl
{
    internal class SelectIntervalComboBoxModel : ViewModelBase
    {
        /// <summary>
        /// Starts with an empty handler so it can be invoked without a null check.
        /// </summary>
        public event EventHandler SelectedIntervalOptionIndexChanged = (sender, e) => { };

        private string _timeIntervalText;

        private bool _isCustomIntervalExpected;
        private DateTime _customIntervalFromTime;
        private DateTime _customIntervalToTime;

        private int _selectedIntervalOptionIndex;
        private int _previousSelectedIntervalOptionIndex;

        public SelectIntervalComboBoxModel()
        {
            // The custom range defaults to midnight at the start of yesterday through the current
            // moment.
            _customIntervalFromTime = DateTime.Now.Date.AddDays(-1);
            _customIntervalToTime = DateTime.Now;

            AcceptCustomIntervalCommand = new DelegateCommand(o => AcceptCustomInterval());
            CancelCustomIntervalCommand = new DelegateCommand(o => CancelCustomInterval());
        }

        public ICommand AcceptCustomIntervalCommand { get; }
        public ICommand CancelCustomIntervalCommand { get; }

        /// <summary>
        /// Must be assigned before a non-negative index is set, since the index setter looks the
        /// option up in this list.
        /// </summary>
        public List<SelectIntervalOption> SelectIntervalOptions { get; set; }

        public int SelectedIntervalOptionIndex
        {
            get => _selectedIntervalOptionIndex;

            set
            {
                var origValue = _selectedIntervalOptionIndex;
                // Only a real change to a non-negative index acts; setting -1, or the same index
                // again, raises nothing.
                if (SetProperty(ref _selectedIntervalOptionIndex, value)
                    && _selectedIntervalOptionIndex >= 0)
                {
                    if (SelectIntervalOptions[_selectedIntervalOptionIndex].IsCustomInterval)
                    {
                        _previousSelectedIntervalOptionIndex = origValue;
                        IsCustomIntervalExpected = true;
                    }
                    else
                    {
                        SelectedIntervalOptionIndexChanged(this, new EventArgs());
                    }
                }
            }
        }

        public bool IsCustomIntervalExpected
        {
            get => _isCustomIntervalExpected;
            set
            {
                if (SetProperty(ref _isCustomIntervalExpected, value))
                {
                    // Reverting re-enters the index setter, so returning to a preset raises
                    // SelectedIntervalOptionIndexChanged; when the index is -1 nothing is
                    // reverted.
                    if (!IsCustomIntervalExpected && SelectedIntervalOptionIndex >= 0)
                    {
                        //cancel custom interval: revert back
                        SelectedIntervalOptionIndex = _previousSelectedIntervalOptionIndex;
                    }
                }
            }
        }

        public DateTime CustomIntervalFromTime
        {
            get => _customIntervalFromTime;
            set => SetProperty(ref _customIntervalFromTime, value);
        }

        public DateTime CustomIntervalToTime
        {
            get => _customIntervalToTime;
            set => SetProperty(ref _customIntervalToTime, value);
        }

        public string TimeIntervalText
        {
            get => _timeIntervalText;
            set => SetProperty(ref _timeIntervalText, value);
        }

        public void SetEffectiveInterval(DateTime fromTime, DateTime toTime, string prependText)
        {
            // Bounds at MinValue or MaxValue mean an open end and render as empty text rather than
            // a formatted date.
            var fromText = fromTime > DateTime.MinValue && fromTime < DateTime.MaxValue ?
                Application.ControllerManager.ApplicationController.TimeZoneManager.ConvertAndFormat("G", fromTime) :
                string.Empty;
            var toText = toTime > DateTime.MinValue && toTime < DateTime.MaxValue ?
                Application.ControllerManager.ApplicationController.TimeZoneManager.ConvertAndFormat("G", toTime) :
                string.Empty;

            // The resource format receives the prefix, the begin text and the end text as
            // arguments 0, 1 and 2.
            TimeIntervalText = string.Format(CultureInfo.CurrentCulture, Strings.CustomTimeIntervalText,
                prependText, fromText, toText);
        }

        private void AcceptCustomInterval()
        {
            // The index is cleared first so that turning off IsCustomIntervalExpected sees -1 and
            // skips the revert; the event is then raised here because the setter does not raise it
            // for -1.
            SelectedIntervalOptionIndex = -1;
            IsCustomIntervalExpected = false;
            SelectedIntervalOptionIndexChanged(this, new EventArgs());
        }

        private void CancelCustomInterval()
        {
            IsCustomIntervalExpected = false;
            return;
        }
    }
}
