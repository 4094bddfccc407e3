/*
 * Result of CameraManager.AddFrame: an Action, plus either a log message for dropped frames or,
 * for Analyze, the frames to analyze and the camera's config state.
 */
using System.Collections.Generic;
using VideoOS.Platform.Live;

namespace UFilterExportService
{
    public class ResponseAction
    {
        public ResponseAction(Action action)
        {
            Action = action;
        }

        public ResponseAction(Action action, string message)
        {
            Action = action;
            Message = message;
        }

        /// <summary>
        /// ConfigState is the camera's live object, so a later AppendConfig changes what this
        /// response sees.
        /// </summary>
        public ResponseAction(Action action, List<LiveSourceContent> images, Camera.CameraConfigState cfgState)
        {
            Action = action;
            Images = images;
            ConfigState = cfgState;
        }

        public Action Action { get; }
        public List<LiveSourceContent> Images { get; }
        public Camera.CameraConfigState ConfigState { get; }
        public string Message { get; }
    }
}
