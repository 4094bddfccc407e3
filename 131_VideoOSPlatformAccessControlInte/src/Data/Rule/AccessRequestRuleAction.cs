/*
 * Converts an access-request rule action between its public form and the serialization record
 * AccessRequestRuleActionData, in both directions. The internal constructor reads a data record
 * into the enable flags, id lists and command list, and ToDataClass builds a new record from them.
 * Commands are a small polymorphic family: CommandBase.Create turns each data record into the
 * matching subclass, and each subclass's ToDataClass override turns it back, so the two directions
 * mirror each other type by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform;
using static VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses.RuleConfigurationSerializeData;

namespace VideoOS.Platform.AccessControl.Internal.Data.Rule
{
    public class AccessRequestRuleAction : RuleActionBase
    {
        /// <summary>
        /// The id collections are taken by reference from the data record, not copied; only the
        /// commands are rebuilt into a new list.
        /// </summary>
        internal AccessRequestRuleAction(AccessRequestRuleActionData accessRequestRuleActionData)
        {
            CamerasEnabled = accessRequestRuleActionData.CamerasEnabled;
            CameraIds = accessRequestRuleActionData.CameraIds;
            SpeakersEnabled = accessRequestRuleActionData.SpeakersEnabled;
            SpeakerIds = accessRequestRuleActionData.SpeakerIds;
            MicrophonesEnabled = accessRequestRuleActionData.MicrophonesEnabled;
            MicrophoneIds = accessRequestRuleActionData.MicrophoneIds;
            SoundAlertsEnabled = accessRequestRuleActionData.SoundAlertsEnabled;
            SoundAlertIds = accessRequestRuleActionData.SoundAlertIds;
            CommandsEnabled = accessRequestRuleActionData.CommandsEnabled;
            // Commands is set to a list on every path, empty when the record has no commands, so
            // an action built here never has null Commands.
            var cs = new List<CommandBase>();
            if (accessRequestRuleActionData.Commands != null)
            {
                foreach (var c in accessRequestRuleActionData.Commands)
                {
                    // Each record is converted according to its runtime type; Create lists the
                    // supported kinds.
                    cs.Add(CommandBase.Create(c));
                }
            }
            Commands = cs;
        }

        /// <summary>
        /// Leaves every id collection and Commands null and every flag false; ToDataClass handles
        /// that state.
        /// </summary>
        public AccessRequestRuleAction()
        {
        }

        /// <summary>
        /// Builds a new record for serialization in which each null collection becomes an empty
        /// list. For example, an action made with the parameterless constructor yields four empty
        /// id lists, an empty command list and all flags false. Non-null id collections are copied
        /// with ToList, so the record does not share lists with this action.
        /// </summary>
        internal override object ToDataClass()
        {
            List<AccessRequestRuleActionData.CommandBaseData> cs = new List<AccessRequestRuleActionData.CommandBaseData>();
            if (Commands != null)
            {
                foreach (var c in Commands)
                {
                    // Dispatches to the subclass override, which returns the data record type that
                    // pairs with it.
                    cs.Add(c.ToDataClass());
                }
            }
            return new AccessRequestRuleActionData
            {
                CamerasEnabled = CamerasEnabled,
                CameraIds = CameraIds != null ? CameraIds.ToList() : new List<FQID>(),
                SpeakersEnabled = SpeakersEnabled,
                SpeakerIds = SpeakerIds != null ? SpeakerIds.ToList() : new List<FQID>(),
                MicrophonesEnabled = MicrophonesEnabled,
                MicrophoneIds = MicrophoneIds != null ? MicrophoneIds.ToList() : new List<FQID>(),
                SoundAlertsEnabled = SoundAlertsEnabled,
                SoundAlertIds = SoundAlertIds != null ? SoundAlertIds.ToList() : new List<Guid>(),
                CommandsEnabled = CommandsEnabled,
                Commands = cs
            };
        }

        /// <summary>
        /// Each Enabled flag is stored independently of its id list; nothing here requires an
        /// enabled kind to have ids or a disabled kind to have none.
        /// </summary>
        public bool CamerasEnabled { get; set; }
        public IEnumerable<FQID> CameraIds { get; set; }
        public bool SpeakersEnabled { get; set; }
        public IEnumerable<FQID> SpeakerIds { get; set; }
        public bool MicrophonesEnabled { get; set; }
        public IEnumerable<FQID> MicrophoneIds { get; set; }
        public bool SoundAlertsEnabled { get; set; }
        public IEnumerable<Guid> SoundAlertIds { get; set; }
        public bool CommandsEnabled { get; set; }
        public IEnumerable<CommandBase> Commands { get; set; }

        /// <summary>
        /// Base of the command kinds an access-request action can carry; each subclass pairs with
        /// exactly one data record type.
        /// </summary>
        public abstract class CommandBase
        {
            internal abstract AccessRequestRuleActionData.CommandBaseData ToDataClass();

            /// <summary>
            /// Tests the record's runtime type against the four known data kinds in turn and copies
            /// that kind's fields into a new subclass instance; a record of any other type gives
            /// null.
            /// </summary>
            internal static CommandBase Create(AccessRequestRuleActionData.CommandBaseData commandBaseData)
            {
                if (commandBaseData is AccessRequestRuleActionData.AccessControlAllCommandsData)
                {
                    return new AccessControlAllCommands();
                }
                else if (commandBaseData is AccessRequestRuleActionData.AccessControlCommandData)
                {
                    return new AccessControlCommand
                    {
                        CommandTypeId = ((AccessRequestRuleActionData.AccessControlCommandData)commandBaseData).CommandTypeId,
                        OperationableInstanceId = ((AccessRequestRuleActionData.AccessControlCommandData)commandBaseData).OperationableInstanceId
                    };
                }
                else if (commandBaseData is AccessRequestRuleActionData.AccessControlCommandCategoryData)
                {
                    return new AccessControlCommandCategory
                    {
                        CategoryId = ((AccessRequestRuleActionData.AccessControlCommandCategoryData)commandBaseData).CategoryId,
                    };
                }
                else if (commandBaseData is AccessRequestRuleActionData.SystemCommandData)
                {
                    return new SystemCommand
                    {
                        ItemId = ((AccessRequestRuleActionData.SystemCommandData)commandBaseData).ItemId
                    };
                }
                return null;
            }
        }

        /// <summary>
        /// Has no fields, so it round-trips as an empty AccessControlAllCommandsData record.
        /// </summary>
        public class AccessControlAllCommands : CommandBase
        {
            internal override AccessRequestRuleActionData.CommandBaseData ToDataClass()
            {
                return new AccessRequestRuleActionData.AccessControlAllCommandsData();
            }
        }

        /// <summary>
        /// Holds the two Guids copied to and from AccessControlCommandData; both are Guid.Empty
        /// until set.
        /// </summary>
        public class AccessControlCommand : CommandBase
        {
            public Guid CommandTypeId { get; set; }
            public Guid OperationableInstanceId { get; set; }
            internal override AccessRequestRuleActionData.CommandBaseData ToDataClass()
            {
                return new AccessRequestRuleActionData.AccessControlCommandData
                {
                    CommandTypeId = CommandTypeId,
                    OperationableInstanceId = OperationableInstanceId
                };
            }
        }

        /// <summary>
        /// CategoryId is the only field and is copied unchanged in both directions.
        /// </summary>
        public class AccessControlCommandCategory : CommandBase
        {
            public Guid CategoryId { get; set; }
            internal override AccessRequestRuleActionData.CommandBaseData ToDataClass()
            {
                return new AccessRequestRuleActionData.AccessControlCommandCategoryData
                {
                    CategoryId = CategoryId
                };
            }
        }

        /// <summary>
        /// ItemId passes through unchanged in both directions and stays null if never set.
        /// </summary>
        public class SystemCommand : CommandBase
        {
            public FQID ItemId { get; set; }
            internal override AccessRequestRuleActionData.CommandBaseData ToDataClass()
            {
                return new AccessRequestRuleActionData.SystemCommandData
                {
                    ItemId = ItemId
                };
            }
        }
    }
}
