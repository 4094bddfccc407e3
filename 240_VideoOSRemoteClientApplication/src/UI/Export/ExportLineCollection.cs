/*
 * Holds the export dialog's lines, one per time interval of each included device, and offers
 * commands to clear, delete and split them. The constructor builds lines sorted by device display
 * name, then by interval start and end; later lines come from Add or Split. Each line is
 * subscribed through the weak PropertyChangedEventManager. Its changes, apart from accent flags,
 * are re-raised as property changes of the collection itself.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// Collection of export lines for an exportdialog. A line is a timeinterval that is mapped to a
    /// given camera's exportsettings. 
    /// </summary>
    public class ExportLineCollection : MultiSelectObservableCollection<ExportLineViewModel>
    {
        #region Private fields

        private readonly ExportViewModel _exportData;
        private readonly DelegateCommand _clearCommand;
        private readonly DelegateCommand _deleteCommand;
        private readonly DelegateCommand _splitCommand;

        #endregion

        /// <summary>
        /// Property names are taken from the ExportLineViewModel members by reflection, so renaming
        /// those properties keeps the string comparisons in line_PropertyChanged correct.
        /// </summary>
        public static readonly string IsSelectedPropertyName = Reflection<ExportLineViewModel>.GetPropertyInfo(x => x.IsSelected).Name;
        private static readonly string StartTimeAccentName = Reflection<ExportLineViewModel>.GetPropertyInfo(x => x.StartTimeAccent).Name;
        private static readonly string EndTimeAccentName = Reflection<ExportLineViewModel>.GetPropertyInfo(x => x.EndTimeAccent).Name;

        internal ExportLineCollection(ExportViewModel exportData)
        {
            _exportData = exportData;

            _splitCommand = new DelegateCommand(obj => Split(obj), obj => CanSplit(obj));
            _deleteCommand = new DelegateCommand(obj => Delete(obj), obj => CanDelete(obj));
            _clearCommand = new DelegateCommand(_ => Clear());

            // Sort edited devices by same alphabetical order as in the device selection list.
            foreach (ExportSettingsViewModel settings in exportData.IncludedViewItemsSettings.OrderBy(es => es.DisplayName))
            {
                foreach (Platform.Util.TimeInterval interval in settings.TimeIntervals.OrderBy(ti => ti.StartTime).ThenBy(ti => ti.EndTime))
                {
                    ExportLineViewModel vm = new ExportLineViewModel(this, settings.DisplayName, settings, interval);
                    // An empty property name subscribes to changes of every property of the line.
                    PropertyChangedEventManager.AddHandler(
                        vm,
                        line_PropertyChanged,
                        string.Empty);
                    Add(vm);
                }
            }
            _clearCommand.Enabled = Count > 0;
        }

        public void Add(ExportSettingsViewModel settings, Platform.Util.TimeInterval interval)
        {
            ExportLineViewModel vm = new ExportLineViewModel(this, settings.DisplayName, settings, interval);
            PropertyChangedEventManager.AddHandler(
                vm,
                line_PropertyChanged,
                string.Empty);
            Add(vm);
        }

        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            // Runs after every add, insert, remove or clear, so the clear command is enabled
            // exactly while the collection is non-empty, without each mutating method updating it.
            _clearCommand.Enabled = Count > 0;
        }

        public ICommand ClearCommand
        {
            get { return _clearCommand; }
        }

        public ICommand DeleteCommand
        {
            get { return _deleteCommand; }
        }

        public ICommand SplitCommand
        {
            get { return _splitCommand; }
        }

        /// <summary>
        /// Delete and split accept any argument that is a line, regardless of selection or interval
        /// length.
        /// </summary>
        private static bool CanDelete(object obj)
        {
            return obj is ExportLineViewModel;
        }

        private void Delete(object obj)
        {
            if (obj is ExportLineViewModel vm)
            {
                Remove(vm);
            }
        }

        private static bool CanSplit(object obj)
        {
            return obj is ExportLineViewModel;
        }

        private void Split(object obj)
        {
            if (obj is ExportLineViewModel vm)
            {
                // Integer division of the tick span, so an odd leftover tick goes to the second
                // half. Example: a line from 10:00 to 10:10 gives a half of 5 minutes; it becomes
                // 10:00 to 10:05, and the new line runs 10:05 to 10:10.
                TimeSpan halfDuration = new TimeSpan((vm.EndTime.Ticks - vm.StartTime.Ticks) / 2);

                // The new line copies the original end time before that is shortened. Its accent
                // flags are assigned after its times because the StartTime and EndTime setters
                // overwrite accents.
                ExportLineViewModel newLine = new ExportLineViewModel(this, vm.DisplayName, vm.ExportSettings)
                {
                    StartTime = vm.StartTime + halfDuration,
                    EndTime = vm.EndTime,
                    EndTimeAccent = vm.EndTimeAccent,
                    StartTimeAccent = true
                };
                // This setter clears EndTimeAccent, so the accent is set afterwards to mark the
                // new boundary.
                vm.EndTime = vm.StartTime + halfDuration;
                vm.EndTimeAccent = true;

                PropertyChangedEventManager.AddHandler(
                    newLine,
                    line_PropertyChanged,
                    string.Empty);
                // Inserting directly after the original keeps the two halves adjacent in the list.
                Insert(IndexOf(vm) + 1, newLine);
            }
        }

        /// <summary>
        /// Gets names of devices that have more than one interval in this collection.
        /// </summary>
        /// <returns>List of device names</returns>
        internal List<string> GetDeviceNamesOfOverlappingIntervals()
        {
            // A device name is added once for each ordered pair of its intervals that compare
            // unequal with !=, so three such intervals add it six times. A device with one
            // interval adds nothing.
            List<string> allBadIntervals = new List<string>();

            foreach (ExportSettingsViewModel settings in _exportData.IncludedViewItemsSettings)
            {
                foreach (Platform.Util.TimeInterval interval in settings.TimeIntervals)
                {
                    foreach (Platform.Util.TimeInterval compareInterval in settings.TimeIntervals)
                    {
                        if (interval != compareInterval)
                        {
                            allBadIntervals.Add(settings.DeviceExportSettings.DeviceName);
                        }
                    }
                }
            }
            return allBadIntervals;
        }

        private void line_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Accent flags only mark which time was adjusted, so their changes are kept from
            // listeners of the collection.
            if (e.PropertyName.Equals(StartTimeAccentName) || e.PropertyName.Equals(EndTimeAccentName))
            {
                // Changing time accent should not affect anything else.
                return;
            }

            // Forward notification events about changes in single lines.
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(e.PropertyName));
        }
    }
}
