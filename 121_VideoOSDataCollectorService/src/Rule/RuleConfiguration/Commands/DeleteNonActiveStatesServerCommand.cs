/*
 * Asks the data collection proxy to delete state data for one data collector, passing along the
 * identifiers in ActiveRules as an array.
 */
using MediatR;

using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Entities.DataCollection;

namespace VideoOS.DataCollector.Service.Rule.RuleConfiguration.Commands;

public record DeleteNonActiveStatesServerCommand(int DataCollectorId, IEnumerable<string> ActiveRules) : SendRequestBase<Result<Unit>>;

public class DeleteNonActiveStatesServerCommandHandler : IRequestHandler<DeleteNonActiveStatesServerCommand, Result<Unit>>
{
   private readonly IDataCollection _dataCollectorServiceProxy;

   public DeleteNonActiveStatesServerCommandHandler(IDataCollection dataCollectorServiceProxy)
   {
      _dataCollectorServiceProxy = dataCollectorServiceProxy;
   }

   public Task<Result<Unit>> Handle(DeleteNonActiveStatesServerCommand request, CancellationToken cancellationToken)
   {
      // ToArray materialises the enumerable exactly once before the proxy call; it throws
      // ArgumentNullException if ActiveRules is null.
      _dataCollectorServiceProxy.DeleteStateDataFromDataCollector(request.DataCollectorId, request.ActiveRules.ToArray());
      // The proxy call runs synchronously, so an already-completed task is returned.
      return Task.FromResult(default(Result<Unit>));
   }
}
