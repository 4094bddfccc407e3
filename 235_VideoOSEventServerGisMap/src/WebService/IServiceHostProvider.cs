/*
 * Describes a host for GIS command services. Each service is created through CreateCommand from a
 * contract type, factory, name and encoding, and OpenCommands and CloseCommands act on the
 * commands together.
 */
namespace VideoOS.EventServer.GisMap.WebService
{
    using System;
    using System.ServiceModel;

    using VideoOS.ServiceHost.Common;

    public interface IServiceHostProvider : IHostingService, IDisposable
    {
        void OpenCommands();

        void CloseCommands();

        void CreateCommand(Type contractType, Func<IGisCommandBase> commandFactory, string name, WSMessageEncoding encoding);
    }
}
