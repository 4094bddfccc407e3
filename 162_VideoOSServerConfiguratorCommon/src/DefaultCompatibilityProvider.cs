/*
 * Identity conversion: a lazily created shared instance that converts by a direct cast and throws
 * InvalidCastException on a mismatch.
 */
using System;
namespace VideoOS.ServerConfigurator.Common;

public class DefaultCompatibilityProvider : ICompatibilityProvider
{
    public static ICompatibilityProvider Instance => _factory.Value;

    public T GetCompatibleType<T>(object value)
    {
        return (T)value;
    }
    
    private static Lazy<DefaultCompatibilityProvider> _factory = new(() => new DefaultCompatibilityProvider());
}
