/*
 * Adjusts one outgoing video channel's FPS, JPEG quality and, when resampling is allowed, its
 * output image size, based on whether frames get sent or dropped. The channel reports each frame
 * through FrameSent or FrameDropped. These update the QoS method, count consecutive outcomes, and
 * move between stable, downgrade and upgrade modes. ActOnDowngrade and ActOnUpgrade step the
 * quality params and push a rebuilt VideoParams into the tracked channel. AcceptVideoParameters
 * runs client requests through the same params and returns false with revised values when it
 * changes any. Server-wide limits from ServerStatus cap FPS and image size and force a reset on
 * the next Update; Dispose unsubscribes from them.
 */
using System;
using System.Drawing;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Logging;
using VideoOS.Mobile.Server.Service.MetaChannel;
using VideoOS.Mobile.Server.Service.Utilities;
using VideoOS.Mobile.Common;
using static VideoOS.Mobile.Utilities.CpuMeter;
using VideoOS.Mobile.Windows.Log;
using Math = VideoOS.Mobile.Portable.Utilities.Math;

namespace VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker
{
    // quality of service tracker logic: tracker + control
    // can be used by any video channel to track transmission queue
    // and adjust images accordingly
    // 
    // One can create tracker, switch it enabled/disabled and 
    // specify device frame rate once, then every time video 
    // from device arrives, simple call needs be made to adjust
    // compression parameters

    internal class QoSTracker : Constants, IDisposable
    {
        #region EMUM QoS Tracker Properties

        /// <summary>
        /// This channel's VideoParams are read and replaced on every adjustment, and its queue is
        /// inflated or deflated at quality thresholds.
        /// </summary>
        private VideoChannelOut _trackedChannelOut;

        /// <summary>
        /// When false, frame reports still update the QoS method and apply any pending params, but
        /// they count nothing and change no mode.
        /// </summary>
        public bool Enabled { set; get; }

        public enum ErrorFlagEnum
        {
            efNormal,
            efWarning,
            efError
        }
        /// <summary>
        /// DowngradeCounter and ChangeModeCounter are only updated and never read in this class.
        /// SentOKCounter and DroppedCounter hold the current run of consecutive sent or dropped
        /// frames, and each report type resets the other counter.
        /// </summary>
        private ulong DowngradeCounter;
        private ulong SentOKCounter;
        private uint DroppedCounter;
        private ulong ChangeModeCounter;

        /// <summary>
        /// Set to Warning on the WarningFrameRate-th consecutive drop and to Error on the
        /// ErrorFrameRate-th. A sent frame eases Error to Warning, and every downgrade or upgrade
        /// resets the flag to Normal.
        /// </summary>
        private ErrorFlagEnum _errorFlag = ErrorFlagEnum.efNormal;
        public ErrorFlagEnum ErrorFlag
        {
            get
            {
                return _errorFlag;
            }
            set
            {
                _errorFlag = value;
            }
        }

        public enum QualityModeEnum
        {
            qmStable,
            qmDowngrade,
            qmUpgrade
        }
        private QualityModeEnum _qualityMode = QualityModeEnum.qmStable;
        /// <summary>
        /// Indexed by the numeric enum value, so the order must match QualityModeEnum.
        /// </summary>
        private string[] QualityModeNames = new string[] { "STABLE", "DOWNGRADING", "UPGRADING" };

        public QoSTracker.QualityModeEnum QualityMode
        {
            get
            {
                return _qualityMode;
            }
            set
            {
                // Logs only on a real change, although the value is assigned every time.
                if (_qualityMode != value)
                {
                    Log.Info("QoSTracker.QualityMode()", String.Format("Quality mode changed to {0}", QualityModeNames[(int)(value)]));
                }
                _qualityMode = value;
            }
        }

        /// <summary>
        /// Compared with == against the consecutive drop count. With the defaults, the 2nd drop
        /// sets Warning, and the 4th sets Error and downgrades. ActOnDowngrade then zeroes
        /// DroppedCounter, so the 8th consecutive drop downgrades again.
        /// </summary>
        public uint WarningFrameRate = 2;
        public uint ErrorFrameRate = 4;

        /// <summary>
        /// Minimum run of consecutive sent frames before an upgrade is considered. Initialize
        /// replaces it from config and falls back to 20 if reading the config throws.
        /// </summary>
        protected uint _successFrameCount = 20;

        /// <summary>
        /// Minimum seconds between upgrade attempts, measured from _upgradeDelayStartUtc. Config
        /// value, or 10 if reading it throws.
        /// </summary>
        protected uint _upgradeDelaySeconds = 10;

        #endregion

        #region QoS Tracker Methods

        /// <summary>
        /// Owns the quality params and their stepping logic. It is the simple variant, or the
        /// resampling variant created by CreateQoSMethodName.
        /// </summary>
        private IQoSMethodName _qosMethod;

        #region Control Members

        /// <summary>
        /// Restarted when a new run of sent frames begins and after each upgrade attempt.
        /// </summary>
        private DateTime _upgradeDelayStartUtc;
        private QualityParam _jpegQualityParam;
        private QualityParam _fpsQualityParam;
        private QualityParam _resamplingQualityParam;
        private ImageSizeVideoParamsQoSMapper _qosImageSizeParamMapper;
        /// <summary>
        /// Set from _qosMethod.Update on every frame report. ApplyQualityParamsIfNecessary pushes
        /// params only while this is true.
        /// </summary>
        private bool _newParamsToApply;
        private ResamplingTagWrapper _resamplingTagHelper;
        /// <summary>
        /// Set by ApplyLimitations and consumed once by the next frame report, which passes
        /// reset=true to Update.
        /// </summary>
        private bool _isResetNeeded = false;
        /// <summary>
        /// Starts true so the first critical level is logged. It is cleared after logging and set
        /// again on each upgrade attempt, so the critical entry is logged at most once per upgrade
        /// cycle.
        /// </summary>
        private bool HadUpgradesSinceCritical = true;

        private QoSTrackerParams _qosParams;

        #endregion

        /// <summary>
        /// A null parameters argument means defaults. Initialize must run before ApplyLimitations,
        /// because it creates the quality params that ApplyLimitations caps. Limits are subscribed
        /// and applied immediately only when ServerStatus exists and ApplyLimitations is set.
        /// </summary>
        public QoSTracker(VideoChannelOut trackedChannelOut, bool createEnabled, QoSTrackerParams parameters)
        {
            _trackedChannelOut = trackedChannelOut;

            Enabled = createEnabled;

            _qosParams = parameters ?? new QoSTrackerParams();

            Initialize();
            
            if (CommunicationManager.Instance.ServerStatus != null && _qosParams.ApplyLimitations)
            {
                CommunicationManager.Instance.ServerStatus.StateChanged += OnNewLimitaions;
                ApplyLimitations(CommunicationManager.Instance.ServerStatus.Current);
            }
        }

        private void Initialize()
        {
            Log.Debug("QoSTracker.Initialize", 
                String.Format(
                "RequireDownsampling: {0}, ApplyLimitaions: {1}, ResamplingType: {2}", 
                _qosParams.RequireDownsampling,
                _qosParams.ApplyLimitations,
                _qosParams.ResamplingType));

            // Resampling is used only when a resampling type is given and full-size images are not
            // required. This decides which QoS method, and which optional params, exist.
            bool resamplingEnabled = (_qosParams.ResamplingType != ResamplingType.None && !_qosParams.FullSizeImage);

            _qosMethod = CreateQoSMethodName(resamplingEnabled);
            _upgradeDelayStartUtc = DateTime.UtcNow;
            try
            {
                _successFrameCount = InternalConfig.Config.QoSTracker.General.SuccessFrameCount;
            }
            catch
            {
                _successFrameCount = 20;
            }
            try
            {
                _upgradeDelaySeconds = InternalConfig.Config.QoSTracker.General.UpgradeDelaySeconds;
            }
            catch
            {
                _upgradeDelaySeconds = 10;
            }
        }

        /// <summary>
        /// Only the resampling branch creates the tag helper, the resampling param and the
        /// image-size mapper. In the simple branch these stay null, and the rest of the class
        /// checks them for null before use.
        /// </summary>
        private IQoSMethodName CreateQoSMethodName(bool isResamplingAllowed)
        {
            IQoSMethodName method;
            if (isResamplingAllowed)
            {
                _resamplingTagHelper = new ResamplingTagWrapper(_qosParams.ResamplingType == ResamplingType.FloatingPoint, _qosParams.RequireDownsampling);
                method = QoSMethodFactory.CreateResamplingSupported(_resamplingTagHelper);
                _resamplingQualityParam = method.GetQualityParam(ParamType.ResamplingFactor);
                _qosImageSizeParamMapper = new ImageSizeVideoParamsQoSMapper(method, _resamplingQualityParam, _resamplingTagHelper);
            }
            else
            {
                method = QoSMethodFactory.CreateSimple();
            }

            _jpegQualityParam = method.GetQualityParam(ParamType.JpegQuality);
            _fpsQualityParam = method.GetQualityParam(ParamType.FPS);
            
            return method;
        }

        /// <summary>
        /// Returns true when the request is accepted as given, and false when revisedParams holds
        /// corrected values. revisedParams is always a fresh copy of newParams, with any
        /// corrections applied on top.
        /// </summary>
        public bool AcceptVideoParameters(VideoParams newParams, ref VideoParams revisedParams)
        {
            bool updatedParam = true;
            // Any snapshot request turns tracking off for the rest of this tracker's life, since
            // nothing here sets Enabled back to true.
            Enabled = Enabled && (newParams.MethodType != VideoParamsHelper.MethodType.Snapshot);

            // forcing the passed params before qos limitaions are applied
            revisedParams = new VideoOS.Mobile.Portable.VideoChannel.Params.VideoParams();
            revisedParams.InitFromAnother(newParams);

            if (newParams.FPS != 0.0 || newParams.CompressionLvl != 0.0)
            {
                Log.Info("QoSTracker.AcceptVideoParameters()", String.Format("NEW stream parameters: FPS[{0:f}], Quality[{1:f}], Resampling[{2:d}].",
                                                                          newParams.FPS, newParams.CompressionLvl, newParams.ResamplingTag));
            }
            //  if the param is supplied, create if needed Qos, use it to transverse quality param based on demand
            if (newParams.CheckForMask(StreamParamsHelper.VideoParamMask.FPS) && !Math.AreEqual(newParams.FPS, 0.0) && !Math.AreEqual(newParams.FPS, _fpsQualityParam.CurrentValue))
            {
                _qosMethod.OnNewParam(ParamType.FPS, newParams.FPS);
                if (!Math.AreEqual(newParams.FPS, _fpsQualityParam.CurrentValue)) // param was bigger than permitted by QoS
                {
                    revisedParams.FPS = _fpsQualityParam.CurrentValue;
                    updatedParam = false;
                }
            }

            // An accepted compression change also returns false, even though the revised value
            // equals the requested one.
            if (newParams.CheckForMask(StreamParamsHelper.StreamParamMask.ComprLvl) && !Math.AreEqual(newParams.CompressionLvl, 0.0) && !Math.AreEqual(newParams.CompressionLvl, _jpegQualityParam.CurrentValue))
            {
                _qosMethod.OnNewParam(ParamType.JpegQuality, newParams.CompressionLvl);
                revisedParams.CompressionLvl = newParams.CompressionLvl;
                updatedParam = false;
            }

            // The size is checked only when the image-size mapper exists, that is, with
            // resampling. A rejected size is replaced by the mapper's corrected one.
            if (newParams.CheckForMask(StreamParamsHelper.VideoParamMask.DstStrides))
            {
                Size requested = new Size(newParams.DestWidth, newParams.DestHeight);
                Size corrected = new Size();
                if (_qosImageSizeParamMapper != null && !_qosImageSizeParamMapper.Accept(requested, ref corrected))
                {
                    revisedParams.DestWidth = corrected.Width;
                    revisedParams.DestHeight = corrected.Height;
                    updatedParam = false;
                }
            }

            // if qos found parameters off, uses revised params that were generated based on qosMethods to present new ones to SS
            // 
            if (!updatedParam && _resamplingQualityParam != null)
            {
                // A revised request gets its resampling tag from the current resampling factor.
                revisedParams.ResamplingTag = _resamplingTagHelper.GetResamplingTag(_resamplingQualityParam.CurrentValue);

                Log.Info("QoSTracker.AcceptVideoParameters()", String.Format("Revised stream parameters:FPS[{0}] Width[{1}], Height[{2}], Resampling[{3}].",
                         revisedParams.FPS, revisedParams.DestWidth, revisedParams.DestHeight, revisedParams.ResamplingTag));
            }

            if (updatedParam && _resamplingQualityParam != null)  // tag needs to be provided either revised or not
            {
                // On acceptance the tag is written into the caller's newParams itself, so
                // whichever object is used carries a tag.
                newParams.ResamplingTag = _resamplingTagHelper.GetResamplingTag(_resamplingQualityParam.CurrentValue);
            }
            return updatedParam;
        }

        #region Limitation handling
        /// <summary>
        /// Events without stream limits are ignored.
        /// </summary>
        private void OnNewLimitaions(object sender, ServerStateArgs serverStateArgs)
        {
            if (serverStateArgs != null &&
                    serverStateArgs.ServerState != null &&
                    serverStateArgs.ServerState.VideoStreamLimits != null)
            {
                ApplyLimitations(serverStateArgs.ServerState.VideoStreamLimits);
            }
        }

        /// <summary>
        /// FPS is capped through the param's MaxValue and size through the mapper. The quality
        /// values are not recomputed here; _isResetNeeded makes the next frame report do it through
        /// Update.
        /// </summary>
        private void ApplyLimitations(VideoStreamLimits videoStreamLimits)
        {
            Log.Debug("QoSTracker.ApplyLimitaions",
                String.Format("ChannelID: {0}, New FPS: {1}, new Image: {2}",
                _trackedChannelOut.VideoParams != null ? _trackedChannelOut.VideoParams.VideoId.ToString() : String.Empty,
                videoStreamLimits.FPS, videoStreamLimits.ImageSize));

            if (_fpsQualityParam != null)
            {
                _fpsQualityParam.MaxValue = videoStreamLimits.FPS;
            }
            if (_qosImageSizeParamMapper != null)
            {
                _qosImageSizeParamMapper.SetLimit(videoStreamLimits.ImageSize);
            }
            _isResetNeeded = true;
        }

        #endregion

        /// <summary>
        /// Copies the channel's current params, overwrites each value whose quality param exists,
        /// and assigns the new object to the channel rather than mutating the old one.
        /// </summary>
        private void ApplyQualityParams()
        {
            VideoOS.Mobile.Portable.VideoChannel.Params.VideoParams vp = new VideoOS.Mobile.Portable.VideoChannel.Params.VideoParams();
            vp.InitFromAnother(_trackedChannelOut.VideoParams);

            if (_fpsQualityParam != null)
            {
                vp.FPS = _fpsQualityParam.CurrentValue;
            }
            if (_jpegQualityParam != null)
            {
                vp.CompressionLvl = _jpegQualityParam.CurrentValue;
            }
            if (_qosImageSizeParamMapper != null)
            {
                vp.DestWidth = _qosImageSizeParamMapper.GetCurrent().Width;
                vp.DestHeight = _qosImageSizeParamMapper.GetCurrent().Height;
            }
            if (_resamplingQualityParam != null)
            {
                vp.ResamplingTag = _resamplingTagHelper.GetResamplingTag(_resamplingQualityParam.CurrentValue);
            }

            _newParamsToApply = false;
            _trackedChannelOut.VideoParams = vp;
        }

        #region Difficult logic to Act on channel quality
        /// <summary>
        /// Reached only from FrameSent in upgrade mode. It steps the QoS method up and applies the
        /// result. It returns to stable once the requested quality is matched, and it inflates the
        /// queue when the quality is non-critical.
        /// </summary>
        private void ActOnUpgrade()
        {
            if (QoSTracker.QualityModeEnum.qmStable == QualityMode)
                return;// shouldn't be here

            // apply adjusted qos to net values
            _qosMethod.ActOnUpgrade();

            Log.Info("QoSTracker.ActOnUpgrade()", String.Format("^^^ UPGRADE. FPS: {0:f} to {1:f}. Quality: {2:f} to {3:f}. Resampling: {4:f} to {5:f}.",
                _trackedChannelOut.VideoParams.FPS, _qosMethod.GetCurrentValue(ParamType.FPS),
                _trackedChannelOut.VideoParams.CompressionLvl, _qosMethod.GetCurrentValue(ParamType.JpegQuality), 
                _trackedChannelOut.VideoParams.ResamplingTag, _resamplingQualityParam != null?_resamplingTagHelper.GetResamplingTag(_resamplingQualityParam.CurrentValue):1.0));

            ApplyQualityParams();

            if (_qosMethod.RequestedQualityMatched())
            {
                QualityMode = QualityModeEnum.qmStable;
            }
            if (_qosMethod.IsNonCriticalQuality())
            {
                this._trackedChannelOut.InflateQueueSize();
            }

            // restart error checking
            _errorFlag = ErrorFlagEnum.efNormal;
            this.DroppedCounter = 0;
        }

        /// <summary>
        /// The rollback flag is passed to the QoS method; in the log it only changes the label. At
        /// critical quality the queue is deflated on every call, but the system state error is
        /// logged only once per upgrade cycle.
        /// </summary>
        private void ActOnDowngrade(bool rollback = false)
        {
            // apply adjusted qos to net values
            _qosMethod.ActOnDowngrade(rollback);
            var rollbackString = rollback ? "ROLLBACK" : "DOWNGRADE";

            Log.Info("QoSTracker.ActOnDowngrade()", String.Format("{4}. Reducing stream parameters. FPS: {0:f} to {1:f}. Quality: {2:f} to {3:f}. Resampling: {5:d} to {6:d}. ",
                _trackedChannelOut.VideoParams.FPS, _fpsQualityParam != null?_fpsQualityParam.CurrentValue:_trackedChannelOut.VideoParams.FPS,
                _trackedChannelOut.VideoParams.CompressionLvl, _jpegQualityParam != null?_jpegQualityParam.CurrentValue:_trackedChannelOut.VideoParams.CompressionLvl, 
                rollbackString, _trackedChannelOut.VideoParams.ResamplingTag, (uint)(_resamplingQualityParam != null?_resamplingTagHelper.GetResamplingTag(_resamplingQualityParam.CurrentValue):1.0)));
            ApplyQualityParams();

            if (_qosMethod.IsCriticalQuality())
            {
                if (HadUpgradesSinceCritical)
                {
                    var userSessionConnection = _trackedChannelOut.GetUserConnection();
                    var logInfo = string.Format("User: {1}{0}VideoId: {2}{0}Cam: {3}{0}CPU(%): {4:d}{0}OutBand(KBps): {5:d}{0}ConnUsers: {6:d}", SystemLog.Logger.Separator, _trackedChannelOut.UserName, userSessionConnection.StreamId, _trackedChannelOut.CameraName, CpuMeterS.CpuUsagePercentage, userSessionConnection.OutputBandwidth.BandwidthInKB, 1);
                    SystemLog.LogStateError("Critical", "Critical quality level reached", logInfo);
                    HadUpgradesSinceCritical = false;
                }

                this._trackedChannelOut.DeflateQueueSize();
            }

            // restart error checking
            _errorFlag = ErrorFlagEnum.efNormal;
            this.DroppedCounter = 0;
        }

        #endregion

        /// <summary>
        /// Update runs first, consuming a pending reset, and the drop run is cleared. While
        /// disabled or stable, only pending params are applied. Otherwise, with the defaults, an
        /// upgrade is attempted once 20 consecutive frames have been sent and 10 s have passed
        /// since the run began. Because SentOKCounter is not reset, further upgrades follow every
        /// 10 s until the mode becomes stable.
        /// </summary>
        public void FrameSent()
        {
            var reset = _isResetNeeded;
            _isResetNeeded = false;
            _newParamsToApply = _qosMethod.Update(reset);

            // a sent frame ends any run of dropped frames
            DroppedCounter = 0;

            // nothing to do,the tracker is disabled or to debug QoS performance without QoS altering of stream params
            if (!Enabled || (QoSTracker.QualityModeEnum.qmStable == QualityMode))
            {
                ApplyQualityParamsIfNecessary();
                return;
            }

            // update the send timer to reset its values
            // ensures that client side smoothing will pass through the 'ok' frames upto the decompression buffer
            // even if they flow in a burst following a long time of no frames coming in
            if (0 == SentOKCounter)
            {
                // Starting the delay window at the first frame of a run measures the delay from
                // the start of that run.
                _upgradeDelayStartUtc = DateTime.UtcNow;
            }

            SentOKCounter++;

            if (ErrorFlagEnum.efError == _errorFlag)
                _errorFlag = ErrorFlagEnum.efWarning;

            // clear error flag once enough consecutive frames have been sent
            if (WarningFrameRate == SentOKCounter)
                _errorFlag = ErrorFlagEnum.efNormal;

            DateTime utcNow = DateTime.UtcNow;

            // if we have sufficient number of consequtive ok frames, check the upgrade logic
            if (SentOKCounter >= _successFrameCount)
            {
                // time to try the upgrade?
                if ((utcNow - _upgradeDelayStartUtc).TotalSeconds >= _upgradeDelaySeconds)
                {
                    _upgradeDelayStartUtc = utcNow;

                    // Paired with the increment in FrameDropped; only diagnostic.
                    DowngradeCounter--;

                    // play safe while at it - as we don't want to use all of the BW for video...
                    QualityMode = QualityModeEnum.qmUpgrade;
                    // indicate that there was an upgrade ATTEMPT since the last time the critical level was reached and logged.
                    HadUpgradesSinceCritical = true;
                    ActOnUpgrade();
                }
            }

            ApplyQualityParamsIfNecessary();
        }

        /// <summary>
        /// Every report still consumes a pending reset and updates the QoS method, even while
        /// disabled.
        /// </summary>
        public void FrameDropped()
        {
            var reset = _isResetNeeded;
            _isResetNeeded = false;
            _newParamsToApply = _qosMethod.Update(reset);
            // nothing to do, the tracker is disabled or to debug QoS performance without QoS altering of stream params
            if (!Enabled)
            {
                ApplyQualityParamsIfNecessary();
                return;
            }
            // increase dropped counter & reset ok counter
            DroppedCounter++;
            SentOKCounter = 0;

            // Roll back bacause of successful upgrades.

            if (1 == DroppedCounter &&
                (QoSTracker.QualityModeEnum.qmUpgrade == QualityMode))
            {
                // The first drop after entering upgrade mode rolls back one step. ActOnDowngrade
                // zeroes DroppedCounter, so the warning and error checks below do not fire for
                // this drop.
                ActOnDowngrade(rollback: true);
                QualityMode = QualityModeEnum.qmDowngrade;
            }

            // if we have entered error zone, set error flags
            if (WarningFrameRate == DroppedCounter)
            {
                // first protect against sudden droppage
                _errorFlag = ErrorFlagEnum.efWarning;
            }
            else if (ErrorFrameRate == DroppedCounter)
            {
                _errorFlag = ErrorFlagEnum.efError;

                // if we have dropped significant number of frames, perform downgrade
                // debugging: count downgrade counter
                DowngradeCounter++;

                if (QoSTracker.QualityModeEnum.qmUpgrade == QualityMode)
                {
                    ChangeModeCounter++;
                }
                QualityMode = QualityModeEnum.qmDowngrade;

                ActOnDowngrade();
            }

            ApplyQualityParamsIfNecessary();

        }

        /// <summary>
        /// ApplyLimitations gates routine application too. When it is false, params reach the
        /// channel only through ActOnUpgrade and ActOnDowngrade.
        /// </summary>
        private void ApplyQualityParamsIfNecessary()
        {
            if (_newParamsToApply && _qosParams.ApplyLimitations)
            {
                ApplyQualityParams();
            }
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// The only cleanup is removing the ServerStatus subscription. Finalization is suppressed
        /// because there is nothing unmanaged to release.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed;
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls no-ops.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Managed objects
                    if (CommunicationManager.Instance.ServerStatus != null)
                    {
                        CommunicationManager.Instance.ServerStatus.StateChanged -= OnNewLimitaions;
                    }
                }
                _disposed = true;
            }
        }

        #endregion
    }
}
