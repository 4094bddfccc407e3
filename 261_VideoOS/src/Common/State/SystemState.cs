using System;

namespace VideoOS.Common.State
{
    /// <summary>
    /// A state of a system item, as reported or as copied by its reader.
    /// </summary>
    public class SystemState : IState
    {
        public Guid Id { get; set; }

        public Guid ParentId { get; set; }

        public int StateType { get; set; }

        public int State { get; set; }

        public double TriggerValue { get; set; }

        public DateTime UpdateDateTime { get; set; }
    }
}
