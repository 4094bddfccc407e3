/*
 * Relays rule-system commands to subscribers through two Rx subjects: ExecuteAction pushes
 * parameters into Actions, and RuleConfigurationChanged pushes a Unit signal into
 * RuleConfigurationChanges. A plain Subject replays nothing, so only observers already subscribed
 * receive each value. Dispose releases both subjects.
 */
using System;
using System.Reactive;
using System.Reactive.Subjects;
using VideoOS.EventServer.Events.Domain.RuleSystem;

namespace VideoOS.EventServer.XPCORuleSystem
{
    public class RuleSystemCommandPipe : IRuleSystemCommandPipe
    {
        private readonly Subject<ActionExecutionParams> _actionSubjects =
            new Subject<ActionExecutionParams>();

        private readonly Subject<Unit> _configurationChangeObservable = new Subject<Unit>();

        private bool _disposed;

        public void ExecuteAction(ActionExecutionParams actionParameters)
        {
            _actionSubjects.OnNext(actionParameters);
        }

        public void RuleConfigurationChanged()
        {
            // Unit carries no data; subscribers react only to the fact that configuration changed.
            _configurationChangeObservable.OnNext(System.Reactive.Unit.Default);
        }

        public IObservable<ActionExecutionParams> Actions => _actionSubjects;

        public IObservable<Unit> RuleConfigurationChanges => _configurationChangeObservable;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool dispose)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (dispose && !_disposed)
            {
                _actionSubjects.Dispose();
                _configurationChangeObservable.Dispose();
                _disposed = true;
            }
        }
    }
}
