using System;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Windows.Forms;
using System.Management;

namespace VideoOS.Utilities.Service
{
    /// <summary>
    /// This class contains information about action to perform upon
    /// service failure.
    /// </summary>
    public class FailureAction
    {
        /// <summary>
        /// The parameterless constructor leaves the default RecoverAction and a delay of 0.
        /// </summary>
        private RecoverAction type;
        private int delay;

        /// <summary>
        /// Creates a new instance of a <see cref="FailureAction"/> class.
        /// </summary>
        public FailureAction()
        {
        }

        /// <summary>
        /// Creates a new instance of a <see cref="FailureAction"/> class.
        /// </summary>
        public FailureAction(RecoverAction actionType, int actionDelay)
        {
            // Values are stored as given, with no range check on the delay.
            this.type = actionType;
            this.delay = actionDelay;
        }

        /// <summary>
        /// Gets or sets the failure action type.
        /// </summary>
        public RecoverAction Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        /// <summary>
        /// Gets or sets the delay (in milliseconds) for failure action.
        /// </summary>
        public int Delay
        {
            // Milliseconds, per the property summary. Any int is accepted, including negative
            // values.
            get { return this.delay; }
            set { this.delay = value; }
        }
    }
}
