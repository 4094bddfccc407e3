/*
 * Handles a client's activation command. It rejects the request when outputs and events are
 * disabled in config, then parses and checks the activation parameters. It looks up the target in
 * the user's configuration, sends a trigger message to it through the platform environment, and
 * logs the request. Every outcome becomes an ErrorCodes value; exceptions are logged and reported
 * as InternalError.
 */
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Logging;
using VideoOS.Mobile.Windows.Log;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal class CommChannelActivation
    {
        private readonly ICommChannelUserContex _iContext;
        /// <summary>
        /// Kept private so instances are only made with a user context.
        /// </summary>
        private CommChannelActivation() {}

        public CommChannelActivation(ICommChannelUserContex iContext)
        {
            _iContext = iContext;
        }
        public ErrorCodes ProcessCommandRequestActivation(Command tCommand, string tChannelID, Mobile.MetaChannel.IInputResponse iResponse)
        {
            var error = ErrorCodes.OK;
            var triggerStrings = new[] { "output ", "event " };
            try
            {
                if (InternalConfig.Config.OutputsAndEventsEnabled == false)
                {
                    error = ErrorCodes.ActivateNotEnabled;
                    return error;
                }
                var activateParam = new ActivateParams(tCommand, (uint)ActivateParamsHelper.ParamMask.All);
                error = activateParam.CheckActivateParams((uint)ActivateParamsHelper.ParamMask.All);
                if (error == ErrorCodes.OK)
                {
                    // The trigger type picks the kind to search: an output trigger looks up an
                    // Output, anything else a TriggerEvent.
                    var item = _iContext.UserContext.Configuration.GetItem(
                        activateParam.ObjectId, 
                        activateParam.TriggerType == ActivateParamsHelper.TriggerType.TriggerOutput ? Kind.Output : Kind.TriggerEvent);

                    if (item == null)
                    {
                        error = ErrorCodes.OutputEventTriggerNotFound;
                    }
                    else
                    {
                        EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.TriggerCommand), item.FQID);
                        // The log text comes from the found item's kind, e.g. Activation request
                        // sent to output "Door" [id]; each trigger word already ends in a space.
                        var triggerString = Kind.Output == item.FQID.Kind ? triggerStrings[0] : triggerStrings[1];
                        var id = string.Format(" [{0}]", item.FQID.ObjectId);
                        SystemLog.LogStateOk("ACTIVATION", "Activation request sent to " + triggerString + "\"" + item.Name + "\"" + id);
                    }
                }
            }
            catch (System.Exception e)
            {
                Log.Error("CommChannelActivation.ProcessCommandRequestActivation", e.Message);
                error = ErrorCodes.InternalError;
            }
            return error;
        }

    }
}
