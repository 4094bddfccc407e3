/*
 * Holds one alarm's numeric type, code and value as settable properties.
 */
using System;

namespace VideoOS.CUDAPlugin.CUDAComm
{
    public class CUDAAlarm : ICUDAAlarm
    {
        public uint Type { get; set; }
        public string Code { get; set; }
        public string Value { get; set; }
    }
}
