/*
 * Registers one rule state change with the data collection proxy by mapping the command's
 * StateChangeData into a CounterStateChangeData. DeleteStateServerCommandHandler sends this
 * command before deleting a state, so each deletion is first registered as a change.
 */
using MediatR;

using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Rule.Entities.State;

namespace VideoOS.DataCollector.Service.Rule.RuleConfiguration.Commands;

public record StateChangeServerCommand(StateChangeData StateChange) : SendRequestBase<Result<Unit>>;

public class StateChangeServerCommandHandler : IRequestHandler<StateChangeServerCommand, Result<Unit>>
{
   private readonly IDataCollection _dataCollectorServiceProxy;

   public StateChangeServerCommandHandler(IDataCollection dataCollectorServiceProxy)
   {
      _dataCollectorServiceProxy = dataCollectorServiceProxy;
   }

   public Task<Result<Unit>> Handle(StateChangeServerCommand request, CancellationToken cancellationToken)
   {
      _dataCollectorServiceProxy.RegisterStateChangeData(Map(request.StateChange));

      // The proxy call is synchronous, so an already-completed task holding the default result is
      // returned.
      return Task.FromResult(default(Result<Unit>));
   }

   /// <summary>
   /// Copies DataCollectorId, CounterRuleId, CounterPath, State and TriggerValue as they are, with
   /// no conversion or checks.
   /// </summary>
   private static CounterStateChangeData Map(StateChangeData data)
   {
      return new CounterStateChangeData(data.DataCollectorId,
                                        data.CounterRuleId,
                                        data.CounterPath,
                                        data.State,
                                        data.TriggerValue);
   }
}
