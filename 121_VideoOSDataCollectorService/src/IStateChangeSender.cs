using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// Queues state changes per rule and uploads state-change and delete-state data, and both
    /// upload methods return a bool result.
    /// </summary>
    internal interface IStateChangeSender
    {
        /// <summary>
        /// Store the state for a rule, this state will be uploaded to the server.
        /// </summary>
        /// <param name="rule"></param>
        /// <param name="state"></param>
        void AddStateChanged(IRuleBase rule, StateChange state);

        /// <summary>
        /// Upload counter state data to the server, the method will try to upload the data as fast as possible.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        bool SendStateChanged(CounterStateChangeData data);

        /// <summary>
        /// Upload counter state data to the server, the method will try to upload the data as fast as possible.
        /// This method does not need to be thread safe because its called from the main thread in the engine.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        bool SendDeleteState(CounterStateChangeData data);
    }
}
