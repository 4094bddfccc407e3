/*
 * Turns an ActionModel into rule action XML. GetXml resolves the model's action type, looks up its
 * function name in _actionTypeToFunction and, for the two DRARIVEL types, adds the operation id.
 * It then builds one name and value pair per stored parameter and hands the function name and the
 * pairs to RuleXmlHelper.MakeActionXml, whose result is returned. The lookup table is the only
 * state; it is filled at construction and only read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Rules.Adapters.XmlHelper;
using VideoOS.Common.Integration.Rule;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Builders
{

    internal class ActionXmlBuilder : IActionXmlBuilder
    {
        /// <summary>
        /// Returns the XML text for one action; the model must not be null, and its type must be
        /// one the table below contains.
        /// </summary>
        public string GetXml(ActionModel action)
        {
            action.NullCheck();

            Guid opid;
            // opid is only used for DRARIVEL actions, where it becomes part of the function name.
            var actionType = ActionTypeHelper.GetActionType(action.ActionType, out opid);

            // An unmapped type throws here, before any parameter is read, so no partial XML is
            // built.
            if (!_actionTypeToFunction.TryGetValue(actionType, out var function))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid action type: {0}", action.ActionType));
            }

            if (actionType == ActionType.DRARIVELAction || actionType == ActionType.DRARIVELAction2)
            {
                // DRARIVEL actions carry their operation id in the function name, for example
                // "VideoOS.DRARIVELAction:" followed by the Guid. The format call has no arguments, so
                // a brace in the string would make it throw.
                function = string.Format(CultureInfo.InvariantCulture, function + ":" + opid, new object[0]);
            }
            
            // Pairs stay together until the end so the name array and the value array built from
            // them stay aligned by index.
            var navigations = new List<Tuple<string, string>>();

            // Parameters flagged ExcludeFromDatabase are left out of the XML; every other
            // parameter yields exactly one entry, in the dictionary's enumeration order.
            foreach (var parameter in action.Parameters.Where(p=>!p.Value.ExcludeFromDatabase))
            {
                // Several values become one comma-separated string; a null Values list gives null,
                // while an empty list gives an empty string.
                var id = parameter.Value.Values != null ? String.Join(",", parameter.Value.Values) : null;
                
                // When ParameterToAppend names a parameter present in the model, its values follow
                // this one's: a,b plus c gives "a,b,c". An empty or null own value is replaced by
                // the appended one, and a null appended value leaves the own value unchanged. The
                // appended parameter still gets its own entry unless it is excluded.
                if (!string.IsNullOrEmpty(parameter.Value.ParameterToAppend) &&
                    action.Parameters.ContainsKey(parameter.Value.ParameterToAppend))
                {
                    var parameterValue = action.Parameters[parameter.Value.ParameterToAppend];
                    var appendId = parameterValue.Values != null ? String.Join(",", parameterValue.Values) : null;

                    if (String.IsNullOrEmpty(id))
                        id = appendId;
                    else if(appendId != null)
                        id = id + "," + appendId;
                }
                // XmlName, when set, overrides the dictionary key as the element name.
                var name = string.IsNullOrEmpty(parameter.Value.XmlName) ? parameter.Key : parameter.Value.XmlName;
                navigations.Add(new Tuple<string, string>(name, id));
            }

            return RuleXmlHelper.MakeActionXml(function, navigations.Select(nav => nav.Item1).ToArray(), navigations.Select(nav => nav.Item2).ToArray());
        }

        /// <summary>
        /// Several start and stop pairs share one function name, so the function string alone does
        /// not tell them apart. GetXml rejects any type missing here.
        /// </summary>
        private readonly Dictionary<ActionType, string> _actionTypeToFunction = new Dictionary<ActionType, string>
        {
            {ActionType.StartRecording,"VideoOS.DeviceRecording"},
            {ActionType.StopRecording,"VideoOS.DeviceRecording"},
            {ActionType.PtzMoveToDefault, "VideoOS.GotoDefaultPreset"},
            {ActionType.SetDeviceOutputState, "VideoOS.SetDeviceOutput"},
            {ActionType.PtzMoveToPreset, "VideoOS.GotoPreset"},
            {ActionType.StartSetFramerate, "VideoOS.DeviceFramerate"},
            {ActionType.StopSetFramerate, "VideoOS.DeviceFramerate"},
            {ActionType.StartSetRecordingFramerate, "VideoOS.DeviceRecordingFramerate"},
            {ActionType.StopSetRecordingFramerate, "VideoOS.DeviceRecordingFramerate"},
            {ActionType.StartFeed, "VideoOS.DeviceStartStopFeed"},
            {ActionType.StopFeed, "VideoOS.DeviceStartStopFeed"},
            {ActionType.RetrieveEdgeStorage, "VideoOS.RetrieveEdgeStorageRecording"},
            {ActionType.RetrieveEdgeStorageTimeOrMetadata, "VideoOS.RetrieveEdgeStorageRecordingTimeOrMetadata"},
            {ActionType.StartRecordAllFrames,"VideoOS.RecordAllFrames"},
            {ActionType.StopRecordAllFrames,"VideoOS.RecordAllFrames"},
            {ActionType.SetBookmark,"VideoOS.SetBookmark"},
            {ActionType.CreateLogEntry, "VideoOS.CreateLogEntry"},
            {ActionType.VideoWallSetToCameras, "VideoOS.SetMonitorCameras"},
            {ActionType.VideoWallSetToText, "VideoOS.SetMonitorText"},
            {ActionType.SendSNMPTrap, "VideoOS.CreateSNMPTrap"},
            {ActionType.VideoWallSetToPreset, "VideoOS.SetVideoWallPreset"},
            {ActionType.ActivateArchiving, "VideoOS.ActivateArchiving"},
            {ActionType.VideoWallRemoveCameras, "VideoOS.RemoveMonitorCameras"},
            {ActionType.StartPluginOnDevices, "VideoOS.DeviceStartPlugin"},
            {ActionType.StopPluginOnDevices, "VideoOS.DeviceStopPlugin"},
            {ActionType.DRARIVELAction, "VideoOS.DRARIVELAction"},
            {ActionType.DRARIVELAction2, "VideoOS.DRARIVELAction2"},
            {ActionType.DeviceChangeSettings, "VideoOS.DeviceChangeSettings"},
            {ActionType.TriggerEventOnRemoteSite, "VideoOS.TriggerUserDefinedEventOnRemoteSite"},
            {ActionType.StartPatrolling, "VideoOS.DeviceStartStopPatrolling"},
            {ActionType.StopPatrolling, "VideoOS.DeviceStartStopPatrolling"},
            {ActionType.PausePatrolling, "VideoOS.DevicePauseResumePatrolling"},
            {ActionType.ResumePatrolling, "VideoOS.DevicePauseResumePatrolling"},
            {ActionType.SetMatrixView, "VideoOS.SetMatrixView"},
        };
    }
}
