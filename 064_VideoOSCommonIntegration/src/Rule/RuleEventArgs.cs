using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// Arguments for rule events.
    /// </summary>
    public class RuleEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor and never changed afterward, so the id stays the same for
        /// the life of the args object.
        /// </summary>
        private Guid ruleId;

        #endregion

        #region Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleEventArgs" /> class.
        /// </summary>
        /// <param name="ruleId">Id of the rule related to the event.</param>
        public RuleEventArgs(Guid ruleId)
        {
            // Guid.Empty is accepted as is; nothing is validated here.
            this.ruleId = ruleId;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the id of the rule related to the event.
        /// </summary>
        public Guid RuleId
        {
            // Lets the debugger step over this trivial getter.
            [DebuggerStepThrough]
            get { return ruleId; }
        }

        #endregion
    }
}
