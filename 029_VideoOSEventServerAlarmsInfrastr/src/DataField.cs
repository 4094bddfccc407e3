/*
 * Abstract description of an alarm field: the Target it covers and its value's .NET Type.
 */
using System;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Alarms.Infrastructure
{
    public abstract class DataField
    {
        public abstract Target Target { get; }
        public abstract Type Type { get; }
    }
}
