/*
 * Adds generic required and optional lookups to IServiceProvider; the optional one accepts only
 * reference types.
 */
using System;

namespace VideoOS.Common.Interfaces
{
    public interface IServiceContainer : IServiceProvider, IDisposable
    {
        TService GetRequiredService<TService>();
        TService GetService<TService>() where TService : class;
    }
}
