/*
 * A request for the current values of a performance counter named by category, counter and
 * instance, sampled at SampleFrequency; its handler registers or reactivates matching live
 * counters and answers with their values.
 */
using Microsoft.Extensions.Logging;
using VideoOS.DataCollector.Service.Common;
using VideoOS.DataCollector.Service.Common.Models;
using VideoOS.DataCollector.Service.Entities;
using VideoOS.DataCollector.Service.Entities.DataCollection;
using VideoOS.DataCollector.Service.Grpc;
using VideoOS.DataCollector.Service.Persistence;
using VideoOS.DataCollector.Service.Sample.Services;
using VideoOS.DataCollector.Service.Services;

namespace VideoOS.DataCollector.Service.Sample.Queries;

#region using

#endregion

public record GetPerformanceCounterValuesQuery(
    string CategoryName,
    string CounterName,
    string InstanceName,
    int SampleFrequency
) : ReceiveRequestBase<GetPerformanceCounterValuesResponse>();
