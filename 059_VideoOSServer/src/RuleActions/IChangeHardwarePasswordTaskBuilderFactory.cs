/*
 * A factory yields a builder, and that builder turns a hardware id, username and password into an
 * IAsyncTask.
 */
using System;
using VideoOS.Management.VmoClient;

namespace VideoOS.Server.RuleActions
{
    internal interface IChangeHardwarePasswordTaskBuilderFactory
    {
        IChangeHardwarePasswordTaskBuilder CreateChangeHardwarePasswordTaskBuilder();
    }

    /// <summary>
    /// This builder is IDisposable, so dispose it once its tasks are created.
    /// </summary>
    internal interface IChangeHardwarePasswordTaskBuilder : IDisposable
    {
        IAsyncTask CreateChangeHardwarePasswordTask(Guid hardwareId, string username, string password);
    }
}
