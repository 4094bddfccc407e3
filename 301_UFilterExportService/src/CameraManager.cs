/*
 * Tracks the cameras being captured, keyed by id, and decides for each incoming frame whether to
 * stop the stream, drop the frame or hand frames out for analysis. Start requests create or extend
 * a Camera and record the event start that SetRunTimeSpan uses. End events, cooldowns and analysis
 * completion update the same Camera objects. Every public method locks _runningCameras, and the
 * private helpers are only called from inside that lock, so both dictionaries share one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Live;

namespace UFilterExportService
{
    public class CameraManager
    {
        private readonly Dictionary<Guid, Camera> _runningCameras = new Dictionary<Guid, Camera>();
        private readonly Dictionary<Guid, DateTime> _lastEventStart = new Dictionary<Guid, DateTime>();

        /// <summary>
        /// Like StartUntilDateTime, but also sets WaitingForStopEvent, so the camera does not stop
        /// on time until EndEventArrived clears that flag.
        /// </summary>
        public bool StartUntilEndEvent(Guid cameraId, UFilterCommon.UFilterConfig config, DateTime eventTimestamp)
        {
            lock (_runningCameras)
            {
                return _start(cameraId, config, eventTimestamp, true);
            }
        }

        public bool StartUntilDateTime(Guid cameraId, UFilterCommon.UFilterConfig config, DateTime eventTimestamp)
        {
            lock (_runningCameras)
            {
                return _start(cameraId, config, eventTimestamp);
            }
        }

        public void CoolDownAlertUntil(Guid cameraId, DateTime dt)
        {
            lock (_runningCameras)
            {
                if (_runningCameras.ContainsKey(cameraId))
                    _runningCameras[cameraId].CoolDownUntil = dt;
            }
        }

        /// <summary>
        /// Clears the end-event wait and proposes endTimeStamp as RunUntil. The new value only
        /// takes effect if it is later than the current limit.
        /// </summary>
        public void EndEventArrived(Guid cameraId, DateTime endTimeStamp)
        {
            lock (_runningCameras)
            {
                if (!_runningCameras.ContainsKey(cameraId))
                    return;
                _runningCameras[cameraId].WaitingForStopEvent = false;
                _runningCameras[cameraId].RunUntil = endTimeStamp;
            }
        }


        /// <summary>
        /// Resets the Camera but keeps it in the dictionary, so a later start reuses it through the
        /// not-running branch of _start.
        /// </summary>
        private void Stop(Guid cameraId)
        {
            if (_runningCameras.ContainsKey(cameraId))
                _runningCameras[cameraId].Reset();
        }

        public bool NeedOverloadMessage(Guid cameraId, DateTime ts, uint seconds)
        {
            lock (_runningCameras)
                return _runningCameras.ContainsKey(cameraId) && _runningCameras[cameraId].NeedOverloadMessage(ts, seconds);
        }

        public void UnsetUnderAnalysis(Guid cameraId)
        {
            lock (_runningCameras)
            {
                if (_runningCameras.ContainsKey(cameraId))
                    _runningCameras[cameraId].IsUnderAnalysis = false;
            }
        }

        /// <summary>
        /// RunUntil counts from the latest event start, not from now; with that start at 10:00:00
        /// and a 30 s span it becomes 10:00:30.
        /// </summary>
        public void SetRunTimeSpan(Guid cameraId, TimeSpan span)
        {
            lock (_runningCameras)
            {
                if (!_runningCameras.TryGetValue(cameraId, out var camera))
                    return;
                camera.RunUntil = (_lastEventStart.TryGetValue(cameraId, out var lastStart) ? lastStart : camera.RunFrom) + span;
            }
        }

        public void CancelAll()
        {
            lock (_runningCameras)
            {
                _runningCameras.Clear();
                _lastEventStart.Clear();
            }
        }

        /// <summary>
        /// Order matters here. An unknown camera stops at once, frames before RunFrom are ignored,
        /// a frame past RunUntil stops the camera, and only after those checks is the frame queued.
        /// </summary>
        public ResponseAction AddFrame(Guid cameraId, LiveSourceContent content)
        {
            lock (_runningCameras)
            {
                if (!_runningCameras.ContainsKey(cameraId))
                    return new ResponseAction(Action.Stop);

                var camera = _runningCameras[cameraId];
                if (!camera.NeedToStart(content.BeginTime))
                    return new ResponseAction(Action.NoAction,
                        $"Too early frame: camera: {cameraId}, frame ts: {content.BeginTime}, event ts: {camera.RunFrom}");

                if (camera.NeedToStop(content.BeginTime))
                {
                    Stop(cameraId);
                    return new ResponseAction(Action.Stop);
                }

                camera.Images.Enqueue(content);

                // Keeps only the newest one or two frames. With motion filtering, a queue of three
                // after the enqueue drops its oldest frame.
                var needImagesCnt = camera.ConfigState.NeedMotionFilter ? 2 : 1;
                while (camera.Images.Count > needImagesCnt)
                    camera.Images.Dequeue();


                if (!camera.NeedAnalysis(content.BeginTime))
                    return new ResponseAction(Action.NoAction,
                        $"Frame dropped. cameraId {cameraId}, timestamp: {content.BeginTime}");

                // Marks analysis as busy, so further frames are dropped until UnsetUnderAnalysis
                // is called. The queue can be cleared because ToList handed out a separate list.
                camera.IsUnderAnalysis = true;

                var result = new ResponseAction(Action.Analyze, camera.Images.ToList(), camera.ConfigState);
                camera.Images.Clear();
                return result;
            }
        }


        /// <summary>
        /// Returns true when the camera is new, has no config yet, or the new config raises its
        /// frame rate. An active camera at 10 fps returns true for 15 and false for 5, and in both
        /// cases keeps the higher rate. A stopped camera is revived with a fresh config and RunFrom
        /// and always returns true. An active camera keeps its RunFrom.
        /// </summary>
        private bool _start(Guid cameraId, UFilterCommon.UFilterConfig config, DateTime startTime, bool startStopActive = false)
        {
            _lastEventStart[cameraId] = startTime;
            if (_runningCameras.TryGetValue(cameraId, out var camera))
                if (!camera.Running)
                {
                    camera.AppendConfig(config);
                    camera.RunFrom = startTime;
                    camera.Running = true;
                    camera.WaitingForStopEvent |= startStopActive;
                    return true;
                }

            var preExist = camera != null;
            if (camera == null)
            {
                camera = new Camera(cameraId)
                {
                    RunFrom = startTime
                };
                _runningCameras.Add(cameraId, camera);
            }

            camera.WaitingForStopEvent |= startStopActive;

            var existFrameRate = camera.ConfigState?.FrameRate;
            camera.AppendConfig(config);

            return !preExist || existFrameRate == null || (existFrameRate < config.FrameRate);
        }
    }
}
