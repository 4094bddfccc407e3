using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.WebApi.Models.Recorder;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// Dto to group TriggerCustomEventCommand and CallContextInfo
    /// </summary>
    [Serializable]
    public class TriggerEventCommandPackageDto
    {
        /// <summary>
        /// Custom event command.
        /// </summary>
        [Required]
        public TriggerEventDto CommandBase
        {
            get; private set;
        }

        /// <summary>
        /// Communications call context info.
        /// </summary>
        [Required]
        public CommunicationCallContextDto CallContextInfo
        {
            get; private set;
        }

        ///  <summary>
        /// Creates TriggerEventCommandPackageDto using TriggerCustomEventCommand and CallContextInfo - Needed for DataContractSerialization
        ///  </summary>
        ///  <param name="commandBase"></param>
        ///  <param name="callContextInfo"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public TriggerEventCommandPackageDto(CommandBase commandBase, CommunicationCallContextDto callContextInfo)
        {
            // Any command that is not a TriggerCustomEventCommand, including null, throws
            // ArgumentNullException.
            if (!(commandBase is TriggerCustomEventCommand triggerEventCommand))
                throw new ArgumentNullException(nameof(commandBase));

            CommandBase = TriggerEventDto.Create(triggerEventCommand.TriggerEvent);
            // A null callContextInfo is accepted here and only rejected later in
            // CreateCommandPackages.
            CallContextInfo = callContextInfo;
        }


        /// <summary>
        /// Creates an array of type <see cref="CommandPackage"/> from the Data Transfer Object <see cref="TriggerEventCommandPackageDto"/>.
        /// </summary>
        /// <param name="commandPackagesDto">Array of Data Transfer Objects <see cref="TriggerEventCommandPackageDto"/></param>
        /// <returns>An array of <see cref="CommandPackage"/>.</returns>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="ArgumentException"/>
        public static Collection<CommandPackage> CreateCommandPackages(TriggerEventCommandPackageDto[] commandPackagesDto)
        {
            if (commandPackagesDto == null)
                throw new ArgumentNullException(nameof(commandPackagesDto));

            var commandPackageList = new Collection<CommandPackage>();

            // A null element throws NullReferenceException; on the first package without a call
            // context the whole call fails and no partial list is returned.
            foreach (var commandPackageDto in commandPackagesDto)
            {
                // The command is built before the call context is checked, so a conversion error
                // in CommandBase surfaces before the missing-context error.
                var command = new TriggerCustomEventCommand(TriggerEventDto.CreateTriggerEvent(commandPackageDto.CommandBase));

                if (commandPackageDto.CallContextInfo == null)
                {
                    throw new ArgumentException($"{nameof(commandPackagesDto)} contains commands without callcontext");
                }

                var callContext = new BasicCallContextInfo(
                    commandPackageDto.CallContextInfo.UserSid,
                    commandPackageDto.CallContextInfo.UserDomainAccountName,
                    commandPackageDto.CallContextInfo.LocationIPAddress);

                commandPackageList.Add(new CommandPackage(command, callContext));
            }

            return commandPackageList;
        }

        /// <summary>
        /// Creates a TriggerMultipleEventsCommand.
        /// </summary>
        /// <param name="command">Command dto.</param>
        /// <returns>The TriggerMultipleEventsCommand.</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static TriggerCustomEventBulkCommand CreateCommand(BulkEventModel command)
        {
            if (command == null)
                throw new ArgumentNullException(nameof(command));

            // A null EventCommands throws ArgumentNullException from ToArray.
            var commandPackages = CreateCommandPackages(command.EventCommands.ToArray());

            return new TriggerCustomEventBulkCommand(commandPackages)
            {
                Token = command.Token
            };
        }
    }
}
