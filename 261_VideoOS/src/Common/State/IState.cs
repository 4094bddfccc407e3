using System;

namespace VideoOS.Common.State
{
    /// <summary>
    /// One reported state: which kind of measure it is (<see cref="StateType"/>), of which item
    /// (<see cref="Id"/>, under <see cref="ParentId"/>), how it stands (<see cref="State"/>), the value
    /// that triggered it and when it was updated.
    /// </summary>
    public interface IState
    {
        Guid Id { get; set; }

        Guid ParentId { get; set; }

        int StateType { get; set; }

        int State { get; set; }

        double TriggerValue { get; set; }

        DateTime UpdateDateTime { get; set; }
    }
}
