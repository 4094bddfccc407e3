/*
 * Samples a value across the NVIDIA devices listed by INvidiaInformationWrapper and combines the
 * per-device readings by taking the largest.
 */
using System;
using VideoOS.DataCollector.Media;
using VideoOS.DataCollector.Service.Rule.Entities.Sample;

namespace VideoOS.DataCollector.Service.Sample.Services.Rule;

public class NvidiaDataSampler : INvidiaSampler
{
    private INvidiaInformationWrapper _nvidiaInformationService;

    public NvidiaDataSampler(INvidiaInformationWrapper nvidiaInformationService)
    {
        _nvidiaInformationService = nvidiaInformationService;
    }

    /// <summary>
    /// Calls sampleFunction once per id and keeps the maximum; readings of 3, 7 and 5 give 7, and
    /// an empty id list gives 0.
    /// </summary>
    private uint GetMaximumSample(Func<string, uint> sampleFunction)
    {
        uint total = 0;
        var nvidiaIds = _nvidiaInformationService.NvidiaIds;
        foreach(var nvidiaId in nvidiaIds)
        {
            total = Math.Max(total, sampleFunction.Invoke(nvidiaId));
        }
        return total;
    }
}
