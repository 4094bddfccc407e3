/*
 * Runs a fixed sequence of database actions built by a factory. Init queues a single-user engine
 * restart, database creation, update and user addition, and puts a normal-mode restart in a
 * separate queue. Execute drains the main queue in order and then always drains the second queue,
 * even when a main action failed. Each action's notifications are forwarded to the log while it
 * runs. Init must be called before Execute, and a second Execute finds both queues empty.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using EventServerDatabasePlugin.Resources;
using EventServerDbUpdate;
using EventServerDbUpdate.UpdateActions;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;

namespace EventServerDatabasePlugin
{
    public class ServerConfigurator
    {
        private Queue<IUpdateAction> _actions = new Queue<IUpdateAction>();

        /// this actions will be executed in the finally block
        private Queue<IUpdateAction> _finallyActions = new Queue<IUpdateAction>();

        public void Init(List<IPackageParameter> installParameters, IUpdateProviderFactory factory)
        {
            // Queue order is execution order.
            _actions.Enqueue(factory.GetRestartDbEngine(installParameters, singleUserMode: true));
            _actions.Enqueue(factory.GetCreateDbAction(installParameters));
            _actions.Enqueue(factory.GetUpdateDbAction(installParameters));
            _actions.Enqueue(factory.GetAddDbUserAction(installParameters));
            // Kept apart so the engine is restarted with singleUserMode false even when a main
            // step throws.
            _finallyActions.Enqueue(factory.GetRestartDbEngine(installParameters, singleUserMode: false));
        }


        public void Execute()
        {
            try
            {
                // The first failure ends this loop, because RethrowAndLogException always throws;
                // actions still queued are never run.
                while (_actions.Count > 0)
                {
                    var action = _actions.Dequeue();

                    action.UpdateNotification += action_UpdateNotification;

                    try
                    {
                        action.Update();
                    }
                    catch (Exception ex)
                    {
                        RethrowAndLogException(ex, action);
                    }
                    finally
                    {
                        action.UpdateNotification -= action_UpdateNotification;
                    }
                }
            }
            finally
            {
                while (_finallyActions.Count > 0)
                {
                    var action = _finallyActions.Dequeue();

                    action.UpdateNotification += action_UpdateNotification;

                    try
                    {
                        action.Update();
                    }
                    catch (Exception ex)
                    {
                        // Failures here are only logged. An exception escaping a finally block
                        // would replace the one already propagating from the main loop.
                        LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Exception happende while executing action: {0} with message: {1}", action.Name, ex.Message));
                    }
                    finally
                    {
                        action.UpdateNotification -= action_UpdateNotification;
                    }
                }
            }
        }

        private void action_UpdateNotification(object o, UpdateEventArgs e)
        {
            LogManager.Write(e.Message);
        }

        /// <summary>
        /// Logs the error, then wraps it with the resource message for the failing step, keeping
        /// the original as the inner exception. Types are tested in order, and an action of another
        /// type is rethrown as it is.
        /// </summary>
        private void RethrowAndLogException(Exception ex, IUpdateAction action)
        {
            LogManager.Write(ex);

            if (action is AddDbUserAction) { throw new Exception(EventServerDatabasePlugin.Resources.EventServerDatabasePlugin.AddDbUserFailed, ex); }
            if (action is CreateDatabaseAction) { throw new Exception(EventServerDatabasePlugin.Resources.EventServerDatabasePlugin.DatabaseInstallationFailed, ex); }
            if (action is DatabaseUpdateAction) { throw new Exception(EventServerDatabasePlugin.Resources.EventServerDatabasePlugin.DatabaseUpdateFailed, ex); }
            if (action is DatabaseEngineRestartAction) { throw new Exception(EventServerDatabasePlugin.Resources.EventServerDatabasePlugin.DatabaseEngineRestartFailed, ex); }

            throw ex;
        }
    }
}
