/*
 * Shows transaction lines around the Smart Client's playback time. PlayAsync loads lines for the
 * current playback time and subscribes to playback time and play/stop messages; StopAsync
 * unsubscribes. Each time indication reloads a window of MaxItems lines around that time, at once
 * while playing and after a 200 ms delay while paused. A mouse selection sends a Goto command to
 * playback and remembers its time so the echoed indication does not reload the list; an arrow-key
 * selection reloads around the selected item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Transact.Services.DataContracts;
using VideoOS.Transact.ClientPlugin.DataAccess;

namespace VideoOS.Transact.ClientPlugin.ReceiptControl
{
    public class PlaybackReceiptViewModel : ReceiptViewModel
    {
        private readonly ISingleSourceHistoricDataAccess _historicDataAccess;
        private static readonly TimeSpan _setTimeDelay = TimeSpan.FromMilliseconds(200);

        /// <summary>
        /// Last time passed to SetTime; MinValue means nothing has been loaded, so a resize has
        /// nothing to reload.
        /// </summary>
        private DateTime _lastRequestedTimestamp = DateTime.MinValue;
        /// <summary>
        /// Time of the last Goto sent after a user selection; a time indication equal to it is
        /// ignored.
        /// </summary>
        private DateTime _manualRequestedTime = DateTime.MinValue;

        /// <summary>
        /// Latest time received while a delay is running; it is read when the delay ends, so only
        /// the newest time is loaded.
        /// </summary>
        private DateTime _timeToSet = DateTime.MinValue;
        private object _playbackTimeReceiver;
        private object _playbackReceiver;
        private bool _setTimeDelayInProgress;
        /// <summary>
        /// Starts paused, so time indications are delayed until a play command arrives.
        /// </summary>
        private bool _isPaused = true;

        public PlaybackReceiptViewModel(ISingleSourceHistoricDataAccess historicDataAccess, int maxItems) : base(maxItems)
        {
            _historicDataAccess = historicDataAccess;
        }

        public override bool CanContentScroll => true;

        public override Guid SourceId => _historicDataAccess.SourceId;

        public override async Task PlayAsync()
        {
            // Get current time when starting
            var timeCollection = EnvironmentManager.Instance.SendMessage(new Message("SmartClient.GetCurrentPlaybackTimeRequest"));
            // The first reply is used only if it is a DateTime; otherwise nothing loads until a
            // time indication arrives.
            if (timeCollection.Any() && timeCollection[0] is DateTime time)
            {
                await SetTime(time, false);
            }

            // Null checks stop repeated PlayAsync calls from registering duplicate receivers;
            // StopAsync nulls them so a later play can subscribe again.
            if (_playbackTimeReceiver == null)
            {
                _playbackTimeReceiver = EnvironmentManager.Instance.RegisterReceiver(PlaybackTimeChangedHandler, new MessageIdFilter("SmartClient.PlaybackCurrentTimeIndication"));
            }

            if (_playbackReceiver == null)
            {
                _playbackReceiver = EnvironmentManager.Instance.RegisterReceiver(PlaybackChangedHandler, new MessageIdFilter("SmartClient.PlaybackIndication"));
            }
        }

        public override Task StopAsync()
        {
            if (_playbackTimeReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_playbackTimeReceiver);
                _playbackTimeReceiver = null;
            }
            if (_playbackReceiver != null)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(_playbackReceiver);
                _playbackReceiver = null;
            }
            return Task.FromResult(0);
        }

        public override int MaxItems
        {
            get => base.MaxItems;

            set
            {
                base.MaxItems = value;
                HandleResize();
            }
        }

        public override TransactionItemViewModel SelectedItem
        {
            get => base.SelectedItem;
            set
            {
                base.SelectedItem = value;
                // Code-driven selections are skipped so SetTime choosing an item sends no Goto
                // back to playback; clearing the selection also resets the manual time.
                if (!ChangingSelectedItemFromCode && value != null)
                {
                    _manualRequestedTime = value.Timestamp;
                    // Send new time to playback
                    EnvironmentManager.Instance.PostMessage(new Message("SmartClient.PlaybackCommand", new PlaybackCommandData { Command = "Goto", DateTime = value.Timestamp }));
                }
                else
                {
                    _manualRequestedTime = DateTime.MinValue;
                }
            }
        }

        public override async void SelectionChangedByUserKey()
        {
            // Keeps the key-selected item selected while reloading the window around its time.
            await SetTime(SelectedItem.Timestamp, true);
        }

        private object PlaybackChangedHandler(Message message, FQID destination, FQID sender)
        {
            var data = message.Data as PlaybackCommandData;
            if (data != null)
            {
                switch (data.Command)
                {
                    case "Play":
                    case "PlayForward":
                    case "PlayReverse":
                        _isPaused = false;
                        break;
                    case "PlayStop":
                        _isPaused = true;
                        break;
                }
            }
            return null;
        }

        private object PlaybackTimeChangedHandler(Message message, FQID destination, FQID sender)
        {
            var time = (DateTime) message.Data;
            PlaybackTimeChangedHandler(time);
            return null;
        }

        private async void PlaybackTimeChangedHandler(DateTime time)
        {
            // Only update if we didn't set the time
            if (time != _manualRequestedTime)
            {
                // While paused, indications are gathered through the delay; while playing, each
                // one reloads at once.
                if (_isPaused)
                {
                    await SetTimeAfterDelay(time);
                }
                else
                {
                    await SetTime(time, false);
                }
            }
        }

        private async Task SetTimeAfterDelay(DateTime time)
        {
            _timeToSet = time;

            // Only the first call in a 200 ms window waits; later calls just overwrite _timeToSet,
            // so one load runs afterwards for the newest time.
            if (!_setTimeDelayInProgress)
            {
                _setTimeDelayInProgress = true;
                await Task.Delay(_setTimeDelay);
                _setTimeDelayInProgress = false;
                await SetTime(_timeToSet, false);
            }
        }

        private async Task SetTime(DateTime time, bool keepCurrentItem)
        {
            var currentItem = SelectedItem;
            _lastRequestedTimestamp = time;
            // Splits the window around the time, favouring earlier lines: MaxItems 7 requests 4
            // before and 3 after, MaxItems 0 requests none.
            var numberBefore = (int)Math.Ceiling(MaxItems/2f);
            var numberAfter = (int)Math.Floor(MaxItems/2f);

            var lines = await _historicDataAccess.GetLinesAsync(time, numberBefore, numberAfter, CancellationToken.None);

            var newItems = new HashSet<TransactionItemViewModel>(TransactionViewModelFactory.FromTransactionLines(lines));

            // Merges instead of replacing: items equal by LineId and type stay in place, and old
            // items missing from the new set are removed.
            var oldItemsNotInNewList = TransactionItems.Where(i => !newItems.Contains(i)).ToList();
            oldItemsNotInNewList.ForEach(i => TransactionItems.Remove(i));

            var currentItems = new HashSet<TransactionItemViewModel>(TransactionItems);
            foreach (var line in newItems.Where(i => !currentItems.Contains(i)))
            {
                // Each new item goes before the first existing item with a greater LineId, or at
                // the end, keeping the list ordered by LineId.
                var oldItem = TransactionItems.FirstOrDefault(l => l.LineId > line.LineId);
                if (oldItem != null)
                {
                    TransactionItems.Insert(TransactionItems.IndexOf(oldItem), line);
                }
                else
                {
                    TransactionItems.Add(line);
                }
            }

            // Unless the user's item is kept, selects the last line item whose timestamp is at or
            // before the time, falling back to the first item, which may be a marker, or to null
            // when the list is empty.
            if (!keepCurrentItem || currentItem == null)
            {
                currentItem = TransactionItems.FirstOrDefault();
                foreach (TransactionItemViewModel transactionLine in TransactionItems)
                {
                    if (transactionLine.Timestamp > time)
                        break;

                    if (transactionLine is TransactionLineViewModel)
                    {
                        currentItem = transactionLine;
                    }
                }
            }

            if (keepCurrentItem && SelectedItem == currentItem)
            {
                // Will cause the scroll to position to reset
                SelectedItem = null;
            }
            // The flag marks this as a code selection, so the SelectedItem setter sends no Goto
            // and the view centres the item; LastItemSelectedFromCode is what the view restores
            // when user selection is not allowed.
            ChangingSelectedItemFromCode = true;
            LastItemSelectedFromCode = currentItem;
            SelectedItem = currentItem;
            ChangingSelectedItemFromCode = false;
        }

        private async void HandleResize()
        {
            // Nothing is reloaded before the first SetTime; the reload goes through the delay, so
            // several quick resizes cause one load.
            if (_lastRequestedTimestamp != DateTime.MinValue)
            {
                await SetTimeAfterDelay(_lastRequestedTimestamp);
            }
        }
    }
}
