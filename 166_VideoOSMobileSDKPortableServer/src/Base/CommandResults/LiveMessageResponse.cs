/*
 * Parses a live-message reply into the server configuration id and the notifications it carries.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
    using VideoOS.Mobile.Portable.Utilities;

    public class LiveMessageResponse : BaseCommandResponse {
        public LiveMessageResponse(Command command) : base(command) {
            var outputParams = command.GetDictionary();
            // A reply without ConfigurationId yields Guid.Empty.
            ServerConfigurationId = outputParams.ContainsKey("ConfigurationId")
                ? ParamsHelper.GuidConvertion(outputParams["ConfigurationId"])
                : Guid.Empty;

            // Null items give null rather than an empty list. Otherwise only items typed as
            // notifications are converted, so a reply that has items but no notifications gives an
            // empty list.
            Notifications = command.Items == null
                ? null
                : command.Items.Where(item => item.GetItemType() == SerializableItemTypes.Notification)
                    .Select(item => SerializableNotificationData.GetNotificationData(item)).ToList();
        }

        public LiveMessageResponse(BaseCommandResponse other) : this(other.Command) {
        }

        public IEnumerable<NotificationData> Notifications { get; private set; }

        public Guid ServerConfigurationId { get; private set; }
    }
}
