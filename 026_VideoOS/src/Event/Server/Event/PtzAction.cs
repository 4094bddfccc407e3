/*
 * Runs a rule's PTZ presets after their delays. Execute first claims every preset's camera in
 * GlobalPtzActionController for this action's Id, then hooks one delayed callback per preset onto
 * an empty task and starts that task. Each callback rechecks the claim, so a later-executed action
 * on the same camera silences this one's pending presets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Utils;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.EventServer.Utils;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.EventServer.Common.Infrastructure.Communication;

namespace VideoOS.Event.Server.Event
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    public class PtzAction : EventRuleActionBase
    {
        private IEnumerable<PtzActionData> _ptzPresetData;
        /// <summary>
        /// One Id per instance, so repeated Execute calls of the same action share one claim.
        /// </summary>
        private Guid _actionId = Guid.NewGuid();

        public PtzAction(IEnumerable<PtzActionData> ptzActionData)
        {
            _ptzPresetData = ptzActionData;
        }

        public override ICollection<string> Execute(BaseEvent data)
        {
            // All claims are made before any callback is scheduled; e.g. if action A executes and
            // then B claims camera C, A's pending preset on C is skipped when its delay ends.
            foreach (var present in _ptzPresetData)
            {
                GlobalPtzActionController.RegisterPtzActions(present.PtzPreset.ParentId, _actionId);
            }

            var task = new Task(() =>
            {
            });

            foreach (var ptzPresetData in _ptzPresetData)
            {
                // The delay is truncated to whole milliseconds, e.g. 1.5 s gives 1500.
                task.ContinueAfterDelay((int)ptzPresetData.Delay.TotalMilliseconds, x =>
                {
                    if (GlobalPtzActionController.CanExecute(_actionId, ptzPresetData))
                        TriggerPtzPreset(ptzPresetData.PtzPreset);
                });
            }

            task.Start();
            return null;
        }

        private void TriggerPtzPreset(FQID preset)
        {
            // When no image server client is found, the preset is dropped without a log entry; an
            // unknown preset item only blanks the name in the debug line.
            IImageServerClient imageServer = Server.Instance.getServerController().GetImageServerClient(preset.ServerId.Id);
            if (imageServer != null)
            {
                Item presetItem = Platform.Configuration.Instance.GetItem(preset);
                Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "PTZpreset triggered: name = {0}' on server: id = {1}", (presetItem != null) ? presetItem.Name : "", preset.ServerId));

                if (preset.ParentId != Guid.Empty && !string.IsNullOrEmpty(preset.ObjectIdString))
                {
                    try
                    {
                        imageServer.ActivatePTZEvent(preset.ParentId, preset.ObjectIdString);
                    }
                    catch (Common.CommandApi.CommandAPIException e)
                    {
                        // Command failures are logged and not rethrown, so the failure stays
                        // inside this callback.
                        Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to trigger PTZpreset: id = {0}'. Command exception", preset.ObjectId), e);
                    }
                }
                else
                {
                    Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to trigger PTZpreset. Invalid preset: id = {0} on server id = {1}.", preset.ObjectIdString, preset.ParentId));
                }
            }
        }
    }
}
