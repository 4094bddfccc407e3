/*
 * Creates WCF communication objects of type T through one interface method.
 */
using System.ServiceModel;

namespace VideoOS.LogServer.Communication.CommunicationFactory
{
    internal interface IClientFactory<T> where T : ICommunicationObject
    {
        T Create();
    }
}
