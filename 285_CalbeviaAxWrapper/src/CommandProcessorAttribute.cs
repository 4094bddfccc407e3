using System;

namespace Calbevia.AxWrapper {
    /// <summary>
    /// Flag attribute to add methods to a list
    /// of command processors
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    class CommandProcessorAttribute : Attribute {
        private string _command;

        /// <summary>
        /// Create a new <see cref="CommandProcessorAttribute"/> with the given
        /// string name
        /// </summary>
        /// <param name="command"></param>
        public CommandProcessorAttribute(string command)
                : this(command, CommandProcessorExecution.None) {
        }

        /// <summary>
        /// Create a new <see cref="CommandProcessorAttribute"/> with the given
        /// string name
        /// </summary>
        /// <param name="command"></param>
        public CommandProcessorAttribute(string command, CommandProcessorExecution execution) {
            _command = command;
            this.Execution = execution;
        }

        /// <summary>
        /// Gets the command processing string this attribute is
        /// annotated with.
        /// </summary>
        public string Command {
            get { return _command; }
        }

        /// <summary>
        /// Settable so the mode can be given as a named argument on the attribute.
        /// </summary>
        public CommandProcessorExecution Execution {
            get;
            set;
        }
    }
}
