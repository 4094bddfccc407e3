/*
 * Deletes one rule state on the server in two ordered steps. The state change is first sent as a
 * StateChangeServerCommand, which registers it with the data collection proxy. The proxy is then
 * asked to delete the state data built from the same values.
 */
using MediatR;

using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Rule.Entities.State;

namespace VideoOS.DataCollector.Service.Rule.RuleConfiguration.Commands;

public record DeleteStateServerCommand(DeleteStateChangeData StateChange) : SendRequestBase<Result<Unit>>;

public class DeleteStateServerCommandHandler : IRequestHandler<DeleteStateServerCommand, Result<Unit>>
{
   private readonly IDataCollection _dataCollectorServiceProxy;
   private readonly IMediator _mediator;

   public DeleteStateServerCommandHandler(IDataCollection dataCollectorServiceProxy, IMediator mediator)
   {
      _dataCollectorServiceProxy = dataCollectorServiceProxy;
      _mediator = mediator;
   }

   public async Task<Result<Unit>> Handle(DeleteStateServerCommand request, CancellationToken cancellationToken)
   {
      // Awaited so the registration finishes before the deletion request is issued.
      await _mediator.Send(new StateChangeServerCommand(request.StateChange), cancellationToken);

      _dataCollectorServiceProxy.DeleteStateData(Map(request.StateChange));

      return default;
   }

   /// <summary>
   /// Copies the five fields one-to-one into the proxy's CounterStateChangeData, the same mapping
   /// StateChangeServerCommandHandler uses.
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
