using System;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.RuleAction;

namespace VideoOS.CUDAPlugin
{
    /// <summary>
    /// Manager of action plugins, which allow users to define custom actions.
    /// </summary>
    public class CUDAActionManager : ActionManager, IDisposable
    {
        private bool _disposed;
        private bool _cudeStarted;
        private Subject<BaseEvent> _subject = new Subject<BaseEvent>();
        // This wil be the static global ID of your action type. It can never change once your product is available on the market and you can 
        // have different versions of your flow:
        private static Guid ExecuteActionItemId = new Guid("2D03FECD-8357-4272-98F2-9013BE297B00");

        /// <summary>
        /// Execute the action
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="actionItems"></param>
        /// <param name="sourceEvent"></param>
        public override void ExecuteAction(Guid actionId, Collection<FQID> actionItems, BaseEvent sourceEvent)
        {
            // Other action ids reaching this manager are ignored, so only the action defined below
            // forwards anything.
            if (actionId == ExecuteActionItemId)
            {
                // The triggering event is pushed to whoever subscribed to ActionObservable; with
                // no subscriber it is dropped.
                _subject.OnNext(sourceEvent);
            }
        }

        /// <summary>
        /// Raising the configuration change makes the platform ask GetActionDefinitions again, so
        /// the action appears.
        /// </summary>
        public void Start()
        {
            _cudeStarted = true;
            OnActionConfigurationChanged(new EventArgs());
        }

        /// <summary>
        /// Raising the change again makes the platform re-read the definitions, which are now
        /// empty, so the action disappears from rules.
        /// </summary>
        public void Stop()
        {
            _cudeStarted = false;
            OnActionConfigurationChanged(new EventArgs());
        }

        /// <summary>
        /// The method will be called by the platform at regular intervals to allow definition of actions.
        /// In this example it returns only a single action. Normally a Kind.Request/ActionType would have multiple possible values.
        /// </summary>
        /// <returns></returns>
        public override Collection<ActionDefinition> GetActionDefinitions()
        {
            // The action is offered only while CUDA support runs; otherwise an empty collection is
            // returned, never null.
            if (_cudeStarted)
            {
                return new Collection<ActionDefinition>
                       {
                           new ActionDefinition {Id = ExecuteActionItemId, 
                                                 Name = "Send To Cuda",
                                                 SelectionText = Resource.ActionText,
                                                 DescriptionText = Resource.ActionText}
                       };
            }
            return new Collection<ActionDefinition>();
        }

        /// <summary>
        /// The same subject serves every subscriber for the lifetime of this manager; it is not
        /// recreated by Start or Stop.
        /// </summary>
        public IObservable<BaseEvent> ActionObservable => _subject;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path disposes the subject; once disposed, OnNext on it throws.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _subject?.Dispose();
                    _disposed = true;
                }
            }
        }
    }
}
