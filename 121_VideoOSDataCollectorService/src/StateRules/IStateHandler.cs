namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Keeps the state of one rule. Each call returns the state change to report, or null when the
    /// state stays as it was.
    /// </summary>
    internal interface IStateHandler
    {
        StateChange AddCounterValue(CounterValue counterValue);

        StateChange AddStateChange(StateChange stateChange);

        void Reset();
    }

    internal interface IStateHandlerFactory
    {
        IStateHandler CreateStateHandler(bool triggerPerValue, IRule rule);
    }
}
