/*
 * Describes one alarm as a numeric type plus code and value strings.
 */
using System;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    public interface ICUDAAlarm
    {
        uint Type { get; set; }
        string Code { get; set; }
        string Value { get; set; }
    }
}
