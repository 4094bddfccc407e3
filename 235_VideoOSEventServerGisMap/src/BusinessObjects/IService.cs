/*
 * A disposable service with an explicit Start step.
 */
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    public interface IService : IDisposable
    {
        void Start();
    }
}
