namespace VideoOS.Event.Server.Event
{
    using System.Collections.Generic;
    using VideoOS.Platform.Data;

    /// <summary>
    /// Base class for actions. Used in rule engine 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class RuleActionBase<T>
    {
        /// <summary>
        /// Execute an action
        /// </summary>
        /// <param name="data">Dataelement</param>
        /// <returns>Errors</returns>
        public abstract ICollection<string> Execute(T data);
    }

    /// <summary>
    /// Base class for ActionBase with a BaseEvent as DataType.
    /// </summary>
    public abstract class EventRuleActionBase : RuleActionBase<BaseEvent>
    {
    }
}
