using System;

namespace VideoOS.Utilities.Reflection
{
    /// <summary>
    /// Callback type for methods calls when iterating over a collection of all loaded types in the current application domain
    /// </summary>
    /// <param name="type">This type is passed per type in the loaded types</param>
    public delegate void ClassTypeCallback(Type type);
}
