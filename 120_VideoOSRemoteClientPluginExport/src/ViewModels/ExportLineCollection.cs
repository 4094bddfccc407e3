/*
 * Keeps the ordered list of export lines (one per source and time interval) that the export view
 * shows, and provides the commands to split, delete, clear and reorder them. The constructor
 * builds the lines from the export data. It follows the saved device order when there is one, and
 * otherwise sorts by display name and then by interval. Each line's property changes are raised
 * again as the collection's own through weak event handlers, which Delete and Close detach.
 * Command enablement is recomputed when the collection or its selection changes or the highlighted
 * item is set. Telemetry records additions, removals, splits, clears and reorder counts, and the
 * reorder counts are written back into the export data.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    public class ExportLineCollection : MultiSelectObservableCollection<ExportLineViewModel>
    {
        public static readonly string IsSelectedPropertyName = "IsSelected";
        private readonly DelegateCommand _clearCommand;
        private readonly DelegateCommand _deleteCommand;
        private readonly DelegateCommand _splitCommand;
        private readonly DelegateCommand _moveUpCommand;
        private readonly DelegateCommand _moveDownCommand;
        private readonly ExportDataViewModel _exportData;
        /// <summary>
        /// Moving up or down needs this to be non-null as well as a selection.
        /// </summary>
        private ExportLineViewModel _highligtedItem;
        /// <summary>
        /// Hash codes of lines moved at least once, so each line adds to the moved-items count only
        /// on its first move.
        /// </summary>
        private readonly List<int> _exportLinesMoved = new List<int>();

        internal ExportLineCollection([NotNull] ExportDataViewModel exportData)
        {
            exportData.NullCheck();
            _exportData = exportData;

            // Every line gets these same command instances, so its split and delete buttons pass
            // the line itself as the parameter back to this collection.
            _splitCommand = new DelegateCommand(obj => Split(obj), obj => CanSplit(obj));
            _deleteCommand = new DelegateCommand(obj => Delete(obj), obj => CanDelete(obj));
            // The move commands ignore their parameter and act on the first selected item.
            _moveUpCommand = new DelegateCommand(obj => MoveUp());
            _moveDownCommand = new DelegateCommand(obj => MoveDown());
            _clearCommand = new DelegateCommand(_ => ClearAll());

            // A change in selection can change whether the first selected line can move, so the
            // move commands are re-evaluated.
            SelectedItems.CollectionChanged += RefreshActions;

            if (exportData.ExportDeviceOrder?.Any() == true)
            {
                foreach (var deviceOrder in exportData.ExportDeviceOrder)
                {
                    // Matches a settings entry by view item id first and then by device id. An
                    // empty Guid in the order entry skips that test, so an entry with both ids
                    // empty matches nothing.
                    var settings = exportData.IncludedViewItemsSettings.FirstOrDefault(settings =>
                    {
                        if (deviceOrder.ViewItemId != Guid.Empty)
                        {
                            if (settings.ViewItemExportSettings?.ViewItemId == deviceOrder.ViewItemId)
                            {
                                return true;
                            }
                        }
                        if (deviceOrder.DeviceId != Guid.Empty)
                        {
                            if (settings.DeviceExportSettings?.DeviceId == deviceOrder.DeviceId)
                            {
                                return true;
                            }
                        }

                        return false;
                    });

                    if (settings != null)
                    {
                        // Only an interval with exactly the same start and end counts as a match.
                        // Order entries without matching settings or interval are dropped, and of
                        // several equal intervals only the first becomes a line.
                        var intervals = settings.TimeIntervals.Where(interval => interval.StartTime == deviceOrder.StartTime && interval.EndTime == deviceOrder.EndTime);
                        if (intervals.Any())
                        {
                            var item = new ExportLineViewModel(_splitCommand, _deleteCommand, settings.DisplayName, settings, intervals.First());
                            // An empty property name subscribes to every property change of the
                            // line.
                            PropertyChangedEventManager.AddHandler(item, line_PropertyChanged, string.Empty);

                            Add(item);
                        }
                    }
                }
            }
            else
            {
                // The fallback sorts by display name, then start, then end. For example, camera
                // "A" with 10:00–10:05 and 09:00–09:30 lists 09:00 first.
                foreach (var settings in exportData.IncludedViewItemsSettings.OrderBy(es => es.DisplayName))
                {
                    foreach (var interval in settings.TimeIntervals.OrderBy(ti => ti.StartTime).ThenBy(ti => ti.EndTime))
                    {
                        var item = new ExportLineViewModel(_splitCommand, _deleteCommand, settings.DisplayName, settings, interval);
                        PropertyChangedEventManager.AddHandler(item, line_PropertyChanged, string.Empty);

                        Add(item);
                    }
                }
            }
            // One event reports the whole initial count, and none is sent when nothing was loaded.
            SendAddedItemsTelemetryData(Count);

            _clearCommand.Enabled = Count > 0;
            _moveDownCommand.Enabled = false;
            _moveUpCommand.Enabled = false;
        }

        /// <summary>
        /// The event args are not read, which lets the HighlightedItem setter pass null.
        /// </summary>
        private void RefreshActions(object sender, NotifyCollectionChangedEventArgs e)
        {
            _moveDownCommand.Enabled = CanMoveDown();
            _moveUpCommand.Enabled = CanMoveUp();
        }

        private void ClearAll()
        {
            // With no confirmation delegate set, clearing happens without asking.
            if (ConfirmClearCommandFunc == null || ConfirmClearCommandFunc())
            {
                ClientControl.Instance.TelemetryClient.TrackEvent("Export items cleared");

                // Clear raises a collection change, so OnCollectionChanged also turns the clear
                // command off here.
                Clear();
                _moveUpCommand.Enabled = false;
                _moveDownCommand.Enabled = false;
            }
        }

        /// <summary>
        /// Call when the view goes away so the lines no longer hold handlers into this collection.
        /// </summary>
        public void Close()
        {
            foreach (var item in Items)
            {
                PropertyChangedEventManager.RemoveHandler(item, line_PropertyChanged, string.Empty);
            }
        }

        public ExportLineViewModel HighlightedItem
        {
            get
            {
                return _highligtedItem;
            }
            set
            {
                _highligtedItem = value;
                // Setting or clearing the highlight changes whether moves are allowed.
                RefreshActions(this, null);
            }
        }

        public DelegateCommand ClearCommand
        {
            get
            {
                return _clearCommand;
            }
        }

        public DelegateCommand DeleteCommand
        {
            get
            {
                return _deleteCommand;
            }
        }
        
        public DelegateCommand MoveUpCommand
        {
            get
            {
                return _moveUpCommand;
            }
        }

        public DelegateCommand MoveDownCommand
        {
            get
            {
                return _moveDownCommand;
            }
        }

        public ICommand SplitCommand
        {
            get
            {
                return _splitCommand;
            }
        }

        /// <summary>
        /// Returning false cancels ClearAll.
        /// </summary>
        public Func<bool> ConfirmClearCommandFunc { get; set; }

        private void line_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The same property name is raised on the collection, so listeners bound to the
            // collection learn of changes inside any line.
            OnPropertyChanged(new PropertyChangedEventArgs(e.PropertyName));
        }

        private void SendAddedItemsTelemetryData(int count)
        {
            // A count of zero or less sends nothing.
            if (count <= 0) return;

            var data = new Dictionary<string, string>
            {
                {"Count", count.ToString(CultureInfo.InvariantCulture)}
            };

            ClientControl.Instance.TelemetryClient.TrackEvent("Export items added", data);
        }
        /// <summary>
        /// Single-line additions are reported with a count of 1.
        /// </summary>
        private void Add(ExportSettingsViewModel settings, TimeInterval interval)
        {
            var item = new ExportLineViewModel(_splitCommand, _deleteCommand, settings.DisplayName, settings, interval);
            PropertyChangedEventManager.AddHandler(item, line_PropertyChanged, string.Empty);

            SendAddedItemsTelemetryData(1);

            Add(item);
        }

        public void TryAdd([NotNull] ExportSettingsViewModel settings, TimeInterval interval)
        {
            settings.NullCheck();
            // A line is a duplicate only if it has the same settings Id and an identical start and
            // end. Overlapping but different intervals for the same source are still added.
            foreach (var item in Items.Where(s => s.ExportSettings.Id == settings.Id))
            {
                if (item.StartTime == interval.StartTime
                    && item.EndTime == interval.EndTime)
                {
                    return;
                }
            }
            Add(settings, interval);
        }

        /// <summary>
        /// Every add, remove, insert, move or clear passes through here, so the clear and move
        /// enablement stay current.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            _clearCommand.Enabled = Count > 0;
            RefreshActions(this, e);
        }

        /// <summary>
        /// Any ExportLineViewModel parameter may be deleted, and anything else is refused.
        /// </summary>
        private static bool CanDelete(object obj)
        {
            var exportLine = obj as ExportLineViewModel;

            return exportLine != null;
        }

        private void Delete(object obj)
        {
            var exportLine = obj as ExportLineViewModel;
            if (exportLine != null)
            {
                ClientControl.Instance.TelemetryClient.TrackEvent("Export item removed");

                PropertyChangedEventManager.RemoveHandler(exportLine, line_PropertyChanged, string.Empty);
                Remove(exportLine);
            }
        }

        private static bool CanSplit(object obj)
        {
            var exportLine = obj as ExportLineViewModel;

            return exportLine != null;
        }

        private void Split(object obj)
        {
            // The event is tracked before the parameter type is checked.
            ClientControl.Instance.TelemetryClient.TrackEvent("Export item split");

            var exportLine = obj as ExportLineViewModel;
            if (exportLine != null)
            {
                // The half is found with integer division on ticks. For 10:00:00–10:00:05, half is
                // 2.5 s. For an odd span of 5 ticks, half is 2, so the first part gets 2 ticks and
                // the second part gets 3.
                var half = new TimeSpan((exportLine.EndTime.Ticks - exportLine.StartTime.Ticks) / 2);

                // The new line covers the second half, and the original is shortened to the first
                // half just below.
                var item = new ExportLineViewModel(_splitCommand, _deleteCommand, exportLine.DisplayName, exportLine.ExportSettings)
                {
                    StartTime = exportLine.StartTime + half,
                    EndTime = exportLine.EndTime
                };

                exportLine.EndTime = exportLine.StartTime + half;

                PropertyChangedEventManager.AddHandler(item, line_PropertyChanged, string.Empty);

                // Inserting right after the original keeps the two halves next to each other.
                Insert(IndexOf(exportLine) + 1, item);
            }
        }

        private void MoveUp()
        {
            // First() throws on an empty selection, so this relies on CanMoveUp having disabled
            // the command in that case.
            var exportLine = SelectedItems.First();
            if (exportLine != null)
            {
                // CanMoveUp ensures the index is above 0, so the target index is never -1.
                Move(IndexOf(exportLine), IndexOf(exportLine) - 1);
                TelemetryReorderMoveCount();
            }
        }

        private bool CanMoveUp()
        {
            // Both a selection and a highlighted item are required. Only the first selected item
            // decides the result.
            if (!SelectedItems.Any() || HighlightedItem == null) return false;

            return IndexOf(SelectedItems.First()) > 0;
        }

        private bool CanMoveDown()
        {
            if (!SelectedItems.Any() || HighlightedItem == null) return false;

            // With 3 lines and the selected one at index 2, 2 < 2 is false, so the last line
            // cannot move down.
            return IndexOf(SelectedItems.First()) < Count - 1;
        }

        private void MoveDown()
        {
            var exportLine = SelectedItems.First();
            if (exportLine == null)
            {
                return;
            }

            Move(IndexOf(exportLine), IndexOf(exportLine) + 1);
            TelemetryReorderMoveCount();
        }

        private void TelemetryReorderMoveCount()
        {
            // Every move increments the total, while the number of items moved counts each
            // distinct line once, tracked by its hash code.
            _exportData.TelemetryReorderTotalMoves++;

            var hash = SelectedItems.First().GetHashCode();
            if (!_exportLinesMoved.Contains(hash))
            {
                _exportLinesMoved.Add(hash);
                _exportData.TelemetryReorderNumberOfItemsMoved++;
            }
        }
    }
}
