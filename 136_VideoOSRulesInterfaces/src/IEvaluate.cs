using System.Collections;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Interface for evaluating a trigger event.
    /// </summary>
    public interface IEvaluate
    {
        /// <summary>
        /// Evaluate the trigger event
        /// </summary>
        /// <param name="triggerEvent">The event to evaluate</param>
        /// <param name="resultStack">The stack that holds the results of the evaluation</param>
        void Evaluate(TriggerEvent triggerEvent, Stack resultStack);
    }
}
