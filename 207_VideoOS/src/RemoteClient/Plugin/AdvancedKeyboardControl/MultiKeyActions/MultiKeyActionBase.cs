using System;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Plugin.AdvancedKeyboardControl.Properties;

namespace VideoOS.RemoteClient.Plugin.AdvancedKeyboardControl.MultiKeyActions
{
    /// <summary>
    /// An action that is started by a start key and then collects keys until it runs or ends.
    /// </summary>
    internal abstract class MultiKeyActionBase
    {
        protected MultiKeyActionBase([NotNull] IControllerManager controllerManager)
        {
            ControllerManager = controllerManager;
        }

        /// <summary>
        /// The controller manager of the client that the action works on.
        /// </summary>
        protected IControllerManager ControllerManager { get; }

        /// <summary>
        /// Raised when the action stops collecting keys without running.
        /// </summary>
        public event EventHandler ActionCanceled;

        /// <summary>
        /// Indicate if this keypress should start the action.
        /// </summary>
        public abstract bool IsStartKey(char keyChar);

        /// <summary>
        /// Starts the action with the key that started it.
        /// </summary>
        public abstract bool StartAction(char keyChar);

        /// <summary>
        /// Takes the next key; <c>true</c> when the action has ended (run or not).
        /// </summary>
        public abstract bool KeyPressed(char keyChar);
    }
}
