/*
 * A MediatR request that carries a data collector id and expects a result holding no value.
 */
using MediatR;

using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Common.ResultResponse;

namespace VideoOS.DataCollector.Service.Rule.RuleConfiguration.Queries.GetConfiguration;

public record GetRuleConfigurationServerQuery(int DataCollectorId) : SendRequestBase<Result<Unit>>;
