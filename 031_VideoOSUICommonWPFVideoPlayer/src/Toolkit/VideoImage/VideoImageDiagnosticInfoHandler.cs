/*
 * Builds the multi-line diagnostic text of one video image from a list of labelled lines, each
 * with a level and a current value. Built-in lines are created in the constructor under static
 * object keys, toolkit lines are appended and removed by callers, and values arrive by key from
 * any thread. Every change goes through ScheduleUpdate, which queues at most one Update on the
 * dispatcher at Background priority; Update rebuilds the text under the list lock and raises
 * DiagnosticInfoChanged only when the text differs. All mutable state is guarded by locking the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using VideoOS.UI.Common.WPF.VideoPlayer.Resources;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage
{
    /// <summary>
    /// The diagnostics lines of one video image: the player's own and the toolkit's, each shown
    /// from its level on. Values may be set from any thread; DiagnosticInfo, the lines at the active
    /// level, is updated and DiagnosticInfoChanged raised on the image's dispatcher.
    /// </summary>
    internal class VideoImageDiagnosticInfoHandler
    {
        /// <summary>
        /// Plain object instances used as keys: lines are matched with Equals, which for these
        /// means reference identity, so only these exact instances reach the built-in lines.
        /// </summary>
        internal static readonly object DiagosticInfoVideoResolution = new object();
        internal static readonly object DiagosticInfoVideoCodec = new object();
        internal static readonly object DiagosticInfoFramesPerSecond = new object();
        internal static readonly object DiagosticInfoFramesPerSecondLogic = new object();
        internal static readonly object DiagosticInfoHardwareAcceleration = new object();
        internal static readonly object DiagosticInfoImageAvailability = new object();
        internal static readonly object DiagosticInfoSourceState = new object();
        internal static readonly object DiagosticInfoMulticast = new object();

        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// The order of this list is the order of lines in the text, built-in lines first in
        /// constructor order and then toolkit lines as added; the list also serves as the lock for
        /// every field here.
        /// </summary>
        private readonly List<KeyValuePair<object, VideoImageDiagnosticInfo>> _diagnosticInfos = new List<KeyValuePair<object, VideoImageDiagnosticInfo>>();
        private VideoDiagnosticInfoLevel _activeVideoDiagnosticInfoLevel = VideoDiagnosticInfoLevel.None;
        /// <summary>
        /// _updatePending is true from the moment ScheduleUpdate queues an Update until that Update
        /// starts; _closed, once set, is never cleared.
        /// </summary>
        private bool _updatePending;
        private bool _closed;

        public event EventHandler DiagnosticInfoChanged = delegate { };

        private VideoImageDiagnosticInfoHandler(Dispatcher dispatcher)
        {
            // Built-in lines are added without the lock because the instance is not yet visible to
            // other threads.
            _dispatcher = dispatcher;
            Add(DiagosticInfoVideoResolution, Strings.DiagosticInfoVideoResolution, VideoDiagnosticInfoLevel.Level1);
            Add(DiagosticInfoVideoCodec, Strings.DiagosticInfoVideoCodec, VideoDiagnosticInfoLevel.Level1);
            Add(DiagosticInfoFramesPerSecond, Strings.DiagosticInfoFramesPerSecond, VideoDiagnosticInfoLevel.Level1);
            Add(DiagosticInfoHardwareAcceleration, Strings.DiagosticInfoHardwareAcceleration, VideoDiagnosticInfoLevel.Level2);
            Add(DiagosticInfoImageAvailability, Strings.DiagosticInfoImageAvailability, VideoDiagnosticInfoLevel.Level2);
            Add(DiagosticInfoSourceState, Strings.DiagosticInfoSourceState, VideoDiagnosticInfoLevel.Level2);
            Add(DiagosticInfoMulticast, Strings.DiagosticInfoMulticast, VideoDiagnosticInfoLevel.Level2);
            Add(DiagosticInfoFramesPerSecondLogic, Strings.DiagosticInfoFramesPerSecondLogic, VideoDiagnosticInfoLevel.Level3);
        }

        internal static VideoImageDiagnosticInfoHandler CreateVideoImageDiagnosticInfoHandler(Dispatcher dispatcher)
        {
            return new VideoImageDiagnosticInfoHandler(dispatcher);
        }

        /// <summary>
        /// After this, values set are no longer shown.
        /// </summary>
        internal static void CloseVideoImageDiagnosticInfoHandler(Dispatcher dispatcher, VideoImageDiagnosticInfoHandler handler)
        {
            // Setting the flag under the lock means a queued Update either ran before it or sees
            // it and returns, leaving DiagnosticInfo unchanged.
            lock (handler._diagnosticInfos)
            {
                handler._closed = true;
            }
        }

        public string DiagnosticInfo { get; private set; } = string.Empty;

        public VideoDiagnosticInfoLevel ActiveVideoDiagnosticInfoLevel
        {
            set
            {
                lock (_diagnosticInfos)
                {
                    _activeVideoDiagnosticInfoLevel = value;
                }
                ScheduleUpdate();
            }
        }

        public void AddToolkitDiagnosticInfos(List<KeyValuePair<object, VideoImageDiagnosticInfo>> toolkitDiagnosticInfos)
        {
            lock (_diagnosticInfos)
            {
                // Lines are appended with no duplicate check, so adding an id twice gives two
                // lines that both take its values.
                _diagnosticInfos.AddRange(toolkitDiagnosticInfos);
            }
            ScheduleUpdate();
        }

        public void RemoveToolkitDiagnosticInfos(IEnumerable<object> ids)
        {
            lock (_diagnosticInfos)
            {
                // Removes every line whose key is in ids, built-in lines included if their keys
                // are passed.
                _diagnosticInfos.RemoveAll(x => ids.Contains(x.Key));
            }
            ScheduleUpdate();
        }

        public void SetDiagnosticInfo(KeyValuePair<object, string> diagnosticInfo)
        {
            SetDiagnosticInfo(new[] { diagnosticInfo });
        }

        /// <summary>
        /// Values of ids that have no line are ignored.
        /// </summary>
        public void SetDiagnosticInfo(IEnumerable<KeyValuePair<object, string>> diagnosticInfos)
        {
            bool changed = false;
            lock (_diagnosticInfos)
            {
                foreach (KeyValuePair<object, string> diagnosticInfo in diagnosticInfos)
                {
                    // Every line with a matching key is updated, and UpdateValue's results are
                    // OR-ed, so one changed line is enough to schedule an update.
                    foreach (KeyValuePair<object, VideoImageDiagnosticInfo> line in _diagnosticInfos.Where(x => Equals(x.Key, diagnosticInfo.Key)))
                    {
                        changed |= line.Value.UpdateValue(diagnosticInfo.Value);
                    }
                }
            }
            // Unchanged values schedule nothing, so repeated identical reports cost no dispatcher
            // work.
            if (changed)
            {
                ScheduleUpdate();
            }
        }

        private void Add(object id, string name, VideoDiagnosticInfoLevel level)
        {
            // Each line's text is a format string of the label followed by ": {0}", where its
            // value goes.
            _diagnosticInfos.Add(new KeyValuePair<object, VideoImageDiagnosticInfo>(id, new VideoImageDiagnosticInfo(name + ": {0}", level)));
        }

        private void ScheduleUpdate()
        {
            lock (_diagnosticInfos)
            {
                // Coalesces bursts: ten values set before the dispatcher runs queue one Update,
                // which shows the latest state of all ten.
                if (_updatePending || _closed)
                {
                    return;
                }
                _updatePending = true;
            }
            // Queued outside the lock; BeginInvoke returns at once, so callers on other threads
            // never wait for the dispatcher.
            _dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(Update));
        }

        private void Update()
        {
            string diagnosticInfo;
            lock (_diagnosticInfos)
            {
                // The flag is cleared first, so a change made while this Update builds the text
                // queues another Update and is not lost.
                _updatePending = false;
                if (_closed)
                {
                    return;
                }
                // With the active level None nothing is shown; otherwise a line appears when its
                // level compares at or below the active one, so raising the level adds lines and
                // lowering it hides them.
                diagnosticInfo = string.Join(Environment.NewLine, _diagnosticInfos
                    .Where(x => _activeVideoDiagnosticInfoLevel != VideoDiagnosticInfoLevel.None && x.Value.Level <= _activeVideoDiagnosticInfoLevel)
                    .Select(x => x.Value.ToString()));
            }
            // Compared and assigned outside the lock, on the dispatcher thread, the only thread
            // that writes DiagnosticInfo.
            if (diagnosticInfo != DiagnosticInfo)
            {
                DiagnosticInfo = diagnosticInfo;
                DiagnosticInfoChanged(this, EventArgs.Empty);
            }
        }
    }
}
