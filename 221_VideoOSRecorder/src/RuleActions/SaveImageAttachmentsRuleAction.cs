using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Rules.Interfaces;
using VideoOS.IO.Drivers;

namespace VideoOS.Recorder.RuleActions
{
    /// <summary>
    /// Rule action that saves an image in the data folder
    /// </summary>
    internal sealed class SaveImageAttachmentsRuleAction : RecorderRuleActionBase
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance the <see cref="SaveImageAttachmentsRuleAction"/> class.
        /// </summary>
        /// <param name="ruleEngine">The rule engine.</param>
        /// <param name="delay">The delay of the rule action.</param>
        public SaveImageAttachmentsRuleAction(IRuleEngine ruleEngine, TimeSpan delay) : base(ruleEngine, delay)
        {
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Determines if the action should be deferred to a later time, so it can be retried if it fails
        /// </summary>
        /// <param name="triggerEvent">The triggering event.</param>
        /// <returns><see langword="true"/> if the action should be deferred and retried; otherwise <see langword="false"/>.</returns>
        public override bool DeferExecution(TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException("triggerEvent");
            }

            // Defer the execution of this action until we have received the attachment location meta data on this event.

            return !triggerEvent.MetaData.ContainsKey(WellKnownMetaDataNames.ImageAttachmentLocation);
        }

        /// <summary>
        /// Performs the actual action it is designed to do
        /// </summary>
        /// <param name="expandedActionTargets">The targets.</param>
        /// <param name="triggerEvent">The event that triggered the rule.</param>
        public override void Execute(ActionTargetCollection expandedActionTargets, TriggerEvent triggerEvent)
        {
            if (triggerEvent == null)
            {
                throw new ArgumentNullException("triggerEvent");
            }

            RuleEngine.Logger.LogInformation("SaveImageAttachmentsRuleAction trigged, Executing action.");

            // Start off with incrementing the reference count on the attachment.
            // This is done as the first thing when executing the action, as we need to keep the attachments on disk, even if the attachment is set to expire.
            // Note that the attachment will still expire later, but the call below will postpone 'file deletion'.
            try
            {
                EventMetaData metaData;
                if (triggerEvent.MetaData.TryGetValue(WellKnownMetaDataNames.ImageAttachmentLocation, out metaData))
                {
                    // Throws if the stored value is not an absolute URI. The catch below logs that
                    // and skips the save.
                    Uri imageAttachmentLocationUri = new Uri(metaData.Value);
                    Attachment attachment = AttachmentManager.Instance.GetAttachment(imageAttachmentLocationUri);
                    if (attachment == null)
                    {
                        RuleEngine.Logger.LogWarning("Failed to increment reference count on event attachment. Attachment is not registered in AttachmentManager.");
                        return;
                    }

                    // Postpone expiration
                    attachment.IncrementReferenceCount();
                }
            }
            catch (OutOfMemoryException)
            {
                // rethrow
                throw;
            }
            catch (Exception ex)
            {
                RuleEngine.Logger.LogWarning("Failed to increment reference count on event attachment. Exception: {0}", ex);
                return;
            }

            // Delegate the save operation to the SaveSMTPImagesCommand
            SaveSMTPImagesCommand command = new SaveSMTPImagesCommand(VideoOS.Rules.Boundary.ToOld(triggerEvent));

            // Runs asynchronously with a response sink that drops the result, so a failed save is
            // not reported back to this action.
            CommandProcessor.ProcessAsync(command, Recorder.Instance.RecorderCallContextInfo,
                new Common.Integration.Command.NullResponseSink());
        }

        #endregion
    }
}
