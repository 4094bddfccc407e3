/*
 * Fetches the counter-state rule configuration for one data collector from the data collection
 * proxy. When it holds at least one rule, it publishes it as a RefreshRuleConfigurationEvent. An
 * empty rule list is logged as an error and nothing is published, and both paths return
 * Unit.Value.
 */
using MediatR;

using Microsoft.Extensions.Logging;

using VideoOS.DataCollector.Service.Common.ResultResponse;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Rule.Refresh;

namespace VideoOS.DataCollector.Service.Rule.RuleConfiguration.Queries.GetConfiguration;

public class GetRuleConfigurationServerQueryHandler : IRequestHandler<GetRuleConfigurationServerQuery, Result<Unit>>
{
   private readonly IDataCollection _dataCollectorServiceProxy;
   private readonly IMediator _mediator;
   private readonly ILogger<GetRuleConfigurationServerQueryHandler> _logger;

   public GetRuleConfigurationServerQueryHandler(IDataCollection dataCollectorServiceProxy, IMediator mediator, ILogger<GetRuleConfigurationServerQueryHandler> logger)
   {
      _dataCollectorServiceProxy = dataCollectorServiceProxy;
      _mediator = mediator;
      _logger = logger;
   }

   public async Task<Result<Unit>> Handle(GetRuleConfigurationServerQuery request, CancellationToken cancellationToken)
   {
      CounterStateRulesConfiguration response = _dataCollectorServiceProxy.GetCounterStateRulesConfiguration(request.DataCollectorId);

      // Guard so an empty server reply is never published as a refresh; a null CounterStateRules
      // array would throw here instead.
      if (response.CounterStateRules.Length == 0)
      {
         _logger.LogError("Empty rule configuration received from server");
         return Unit.Value; // Rule is not changed
      }

      // The whole configuration response is handed on, and cancellation is forwarded to the
      // event's handlers.
      await _mediator.Publish(new RefreshRuleConfigurationEvent(response), cancellationToken);

      return Unit.Value;
   }
}
