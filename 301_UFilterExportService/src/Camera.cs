/*
 * Holds per-camera state for one capture run: a merged configuration, a small frame queue and
 * several time limits that gate analysis. CameraManager calls AppendConfig for each config that
 * starts the camera, queues frames in Images, and checks NeedToStart, NeedToStop and NeedAnalysis
 * against each frame's timestamp. RunUntil, CoolDownUntil and the overload limit only ever move
 * later, so overlapping requests extend a window and never shorten it. Reset clears the run flags,
 * config and frames, but leaves those limits and WaitingForStopEvent as they were.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UFilterCommon;
using VideoOS.Platform.Live;

namespace UFilterExportService
{
    public class Camera
    {
        /// <summary>
        /// Merged view of every UFilterConfig appended to one camera. StreamConfigurations gets one
        /// entry per appended config, and UrlConfig is that list serialized to JSON.
        /// </summary>
        public class CameraConfigState
        {
            public uint CooldownInSec { get; internal set; }
            public uint OverloadCooldownInSec { get; internal set; }
            public int FrameRate { get; internal set; }
            public uint TimeoutInSec { get; internal set; }
            public string UrlConfig { get; private set; }
            public string HostName { get; internal set; }
            public bool NeedMotionFilter { get; internal set; }

            public List<EventWasherConfig> StreamConfigurations { get; } = new List<EventWasherConfig>();

            /// <summary>
            /// Must run after StreamConfigurations changes, because UrlConfig is a stored snapshot
            /// and is not recomputed on read.
            /// </summary>
            internal void _calculateUrlConfig()
            {
                UrlConfig = JsonConvert.SerializeObject(StreamConfigurations);
            }
        }

        private readonly Guid _cameraId;
        private DateTime? _runUntil;
        private DateTime? _coolDownUntil;

        public bool Running { get; set; } = true;
        public bool IsUnderAnalysis { get; set; }
        public CameraConfigState ConfigState { get; private set; }
        public DateTime RunFrom { get; set; }
        public DateTime? RunUntil
        {
            set
            {
                // A null or earlier value is ignored, so setting 10:00:30 and then 10:00:20 leaves
                // 10:00:30. The property has no getter.
                if (_runUntil == null || value > _runUntil)
                    _runUntil = value;
            }
        }

        public bool WaitingForStopEvent { get; set; }

        /// <summary>
        /// True only when the queue holds exactly the frames one analysis needs: two when
        /// NeedMotionFilter is set, otherwise one.
        /// </summary>
        public bool EnoughFrames => (ConfigState.NeedMotionFilter ? 2 : 1) == Images.Count;

        public readonly Queue<LiveSourceContent> Images = new Queue<LiveSourceContent>();

        public Camera(Guid cameraId)
        {
            _cameraId = cameraId;
        }

        public void AppendConfig(UFilterConfig uFilterConfig)
        {
            // The first config seeds the state. Later configs only raise the frame rate, cooldowns
            // and timeout through Math.Max, and HostName stays as the first config set it.
            if (ConfigState == null)
                ConfigState = new CameraConfigState()
                {
                    HostName = uFilterConfig.HostName,
                    FrameRate = uFilterConfig.FrameRate,
                    CooldownInSec = uFilterConfig.CooldownInSec,
                    TimeoutInSec = uFilterConfig.TimeoutInSec,
                    OverloadCooldownInSec = uFilterConfig.OverloadCooldownInSec
                };
            else
            {
                ConfigState.FrameRate = Math.Max(ConfigState.FrameRate, uFilterConfig.FrameRate);
                ConfigState.CooldownInSec = Math.Max(ConfigState.CooldownInSec, uFilterConfig.CooldownInSec);
                ConfigState.OverloadCooldownInSec =
                    Math.Max(ConfigState.OverloadCooldownInSec, uFilterConfig.OverloadCooldownInSec);
                ConfigState.TimeoutInSec = Math.Max(ConfigState.TimeoutInSec, uFilterConfig.TimeoutInSec);
            }

            ConfigState.StreamConfigurations.Add(EventWasherUtil.Convert(_cameraId, uFilterConfig));

            // Recomputed over all streams, so one config that asks for motion on any class turns
            // motion filtering on for the whole camera.
            ConfigState.NeedMotionFilter = ConfigState.StreamConfigurations
                .SelectMany(config => config.ClassInfo.Values)
                .Any(info => info.Motion);
            ConfigState._calculateUrlConfig();
        }

        public void Reset()
        {
            Running = false;
            IsUnderAnalysis = false;
            ConfigState = null;
            Images.Clear();
        }

        public  bool NeedToStart(DateTime ts)
        {
            return ts >= RunFrom;
        }

        /// <summary>
        /// With no RunUntil set, the lifted comparison with null is false, so the camera never
        /// stops on time alone. A pending end event also blocks stopping.
        /// </summary>
        public bool NeedToStop(DateTime ts) => !WaitingForStopEvent && ts > _runUntil;

        public bool NeedAnalysis(DateTime ts) =>
            !_inCooldown(ts) &&
            !_inOverload(ts) &&
            !IsUnderAnalysis &&
            EnoughFrames;

        /// <summary>
        /// Returns true once per overload window and opens a new window. With ts 10:00:00 and 30 s
        /// it returns true, then false through 10:00:30 inclusive, and true again at 10:00:31.
        /// </summary>
        public bool NeedOverloadMessage(DateTime ts, uint seconds)
        {
            if (_inOverload(ts))
                return false;

            OverloadedUntil = ts.AddSeconds(seconds);
            return true;
        }

        public DateTime? CoolDownUntil
        {
            get => _coolDownUntil;
            set
            {
                if (_coolDownUntil == null || value > _coolDownUntil)
                    _coolDownUntil = value;
            }
        }

        private bool _inCooldown(DateTime ts)
        {
            if(CoolDownUntil == null)
                return false;
            var value = (DateTime)CoolDownUntil;
            return ts <= value;
        }

        private bool _inOverload(DateTime ts)
        {
            if (OverloadedUntil == null)
                return false;
            var value = (DateTime)OverloadedUntil;
            return ts <= value;
        }

        private DateTime? OverloadedUntil { get; set; }
    }
}
