using System;

namespace VideoOS.Utilities.Workflow
{
    /// <summary>
    /// Represent generic interface for display interface object
    /// </summary>
    public interface IInitControl
    {
        /// Init with action to do when control is properly init
        /// Close will call ContinueAction
        void Init(Action continueAction);

        /// Init with action to do when control is properly init and with action to do when control is wrongly init
        /// Close will call ContinueAction or RefuseAction
        void Init(Action continueAction, Action<string> refuseAction);

        /// Close with action to do then close is properly done
        void Close(Action continueAction);

        /// Close with action to do then close is properly done and with action to do when wrong closing operation
        void Close(Action continueAction, Action<string> refuseAction);
    }
}
