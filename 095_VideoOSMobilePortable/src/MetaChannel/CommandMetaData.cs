using System.Collections.Generic;


namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// Per-command rules for validation, sanitization, queuing and delivery.
    /// </summary>
    public class CommandMetaData
    {
        /// <summary>
        /// Command IN parameters required to process the command 
        /// </summary>
        public IEnumerable<string> RequiredInputParams { get; set; }

        /// <summary>
        /// Command IN parameters that didn't require sanitization by the MC proxy
        /// </summary>
        public IEnumerable<string> UnsanitizedParameters { get; set; } = new List<string>();

        /// <summary>
        /// When channel is closed,  command can be skipped from processing and won't be delivered;
        /// </summary>
        public bool CanSkipIfChannelIsClosed { get; set; }

        /// <summary>
        /// A collection of required to be sanitized parameters and their correpsonding lengths 
        /// </summary>
        public Dictionary<string, int> MaxParameterLengths { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// Defines a processing context in which the command sho0uld be executed. Browser only or OS is chosen
        /// </summary>
        public ProcessingContext ProcessingContext { get; set; }

        /// <summary>
        /// Priority of the the command, if commands of different priorities are queued. High priority commands will go first.
        /// </summary>
        public CommandPriority CommandPriority { get; set; }

        /// <summary>
        /// Related commands which should be removed from queue. In case, the related command of higher priority is arrived forexample.
        /// </summary>
        public IEnumerable<Command.CommandKinds> RelatedCommands { get; set; }
    }
}
