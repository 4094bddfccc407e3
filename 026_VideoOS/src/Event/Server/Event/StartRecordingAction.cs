/*
 * Starts recording on each configured camera for its duration by asking the camera's image server
 * client, retrying the lookup and call up to three times per camera. StartRecordingActionData just
 * pairs a camera FQID with a recording duration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.EventServer.Common.Infrastructure.Communication;

namespace VideoOS.Event.Server.Event
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public class StartRecordingActionData
    {
        private FQID _cameraId;
        private TimeSpan _duration;
        public StartRecordingActionData(FQID cameraId, TimeSpan duration)
        {
            _cameraId = cameraId;
            _duration = duration;
        }
        public FQID CameraId { get { return _cameraId; } }
        public TimeSpan Duration { get { return _duration; } }
    }
    public class StartRecordingAction : EventRuleActionBase
    {
        IEnumerable<StartRecordingActionData> _data = new List<StartRecordingActionData>();
        public StartRecordingAction(IEnumerable<StartRecordingActionData> data)
        {
            _data = data;
        }

        public override ICollection<string> Execute(BaseEvent data)
        {
            foreach (var item in _data)
            {
                // Each camera gets three attempts: a missing client or a CommandAPIException uses
                // one, and a call that returns breaks out.
                var tryNumber = 3;
                while (tryNumber > 0)
                {
                    try
                    {
                        IImageServerClient imageServer = Server.Instance.getServerController().GetImageServerClient(item.CameraId.ServerId.Id);
                        if (imageServer != null)
                        {
                            imageServer.StartRecordingAsync(item.CameraId.ObjectId, item.Duration);
                            break;
                        }
                        // A null client is retried at once and, after three misses, the camera is
                        // skipped with no log entry.
                        tryNumber--;
                    }
                    catch (Common.CommandApi.CommandAPIException e)
                    {
                        // Only the third failure is logged; e.g. two exceptions followed by a
                        // success log nothing, while three exceptions log the last one.
                        if (--tryNumber == 0)
                        {
                            Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to start recording on device '{0}': {1}", item.CameraId.ObjectId, e.Message), e);
                        }
                    }
                }
            }


            // No result strings are produced for the caller.
            return null;
        }
    }
}
