// Stand-in for the C++ runtime and the C++/CLI support library that the native half of
// VideoOS.DirectXMW.DirectInputMW links in, which cannot be had here: the types its module start-up
// code (Module1) names and that the part does not hold.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
    /// <summary>How far a start-up or shut-down step of the module has come.</summary>
    public class Progress
    {
        public enum State
        {
            NotStarted,
            Started,
            Completed
        }
    }
}

namespace b
{
    /// <summary>Thrown when the module fails to start.</summary>
    public class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message)
            : base(message)
        {
        }

        public ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>Thrown when cleaning up after a failed start fails as well; carries the first failure.</summary>
    public class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
        }
    }
}

namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 1), NativeCppClass]
    public struct _Container_base0
    {
    }
}

/// <summary>The native start-up state of the C++ runtime.</summary>
public enum __enative_startup_state
{
    __uninitialized,
    __initializing,
    __initialized
}

/// <summary>A native path-sized character buffer (260 bytes).</summary>
[StructLayout(LayoutKind.Sequential, Size = 260), NativeCppClass]
public struct NativeBuffer
{
}
