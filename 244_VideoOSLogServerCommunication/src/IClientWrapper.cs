/*
 * Gives a WCF client of type T to an async function and returns that function's result.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace VideoOS.LogServer.Communication
{
    interface IClientWrapper<T> where T : ICommunicationObject
    {
        Task<TRes> CallWithRetryAsync<TRes>(Func<T, Task<TRes>> func);
    }
}
