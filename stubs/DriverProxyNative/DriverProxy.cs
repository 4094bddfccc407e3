// Stand-in for the native half of DRARIVELVideoDriverInterop (265): the C++ client through which the
// wrapper reaches the driver proxy, the separate process that loads the device packs (the native
// camera drivers) and talks to the devices, and the device discovery component. Neither the proxy
// nor any device pack can be had here. Each call answers as the native client does when the proxy
// cannot be reached: with an error of the proxy category (0x01 in the top byte), which the wrapper
// turns into its own exceptions; no device or discovery object is ever created.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>The native device object of the driver proxy client (opaque).</summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct InternalDevice
{
    private long _storage;
}

/// <summary>The native interface of the discovery component (opaque).</summary>
[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
public struct DiscoveryInterface
{
    private long _storage;
}

/// <summary>The C++ runtime's block core (opaque).</summary>
[StructLayout(LayoutKind.Sequential, Size = 64), NativeCppClass]
public struct NativeBlockCore
{
    private long _storage;
}

namespace DriverProxyNative
{
    public static unsafe class DriverProxy
    {
        /// <summary>The proxy category with its code for "the proxy process is not running".</summary>
        public const uint ProxyNotRunning = 0x01000001u;

        /// <summary>Asks the proxy to load the device pack for a device; the proxy is not there.</summary>
        public static InternalDevice* CreateInternalDevice(string driverDll, string server, string credentials, string proxyName, out uint error)
        {
            error = ProxyNotRunning;
            return null;
        }

        /// <summary>Calls a function of a device's pack through the proxy; the proxy is not there.</summary>
        public static uint CallDevice(InternalDevice* device, string function, object[] arguments, out object[] results)
        {
            results = null;
            return ProxyNotRunning;
        }

        public static void DestroyInternalDevice(InternalDevice* device)
        {
        }

        /// <summary>Starts the discovery component; its proxy is not there.</summary>
        public static DiscoveryInterface* CreateDiscovery(string cachePath, string nativeDriverPath, out uint error)
        {
            error = ProxyNotRunning;
            return null;
        }

        /// <summary>Calls a function of the discovery component; its proxy is not there.</summary>
        public static uint CallDiscovery(DiscoveryInterface* discovery, string function, object[] arguments, out object[] results)
        {
            results = null;
            return ProxyNotRunning;
        }

        public static void DestroyDiscovery(DiscoveryInterface* discovery)
        {
        }

        /// <summary>Loads a device pack's driver library to read its definition; no device pack can be
        /// loaded here.</summary>
        public static void* LoadDriverLibrary(string driverDll, out uint error)
        {
            error = ProxyNotRunning;
            return null;
        }

        /// <summary>Calls a function of a loaded driver library; none is ever loaded here.</summary>
        public static uint CallDriverLibrary(void* library, string function, object[] arguments, out object[] results)
        {
            results = null;
            return ProxyNotRunning;
        }

        public static void FreeDriverLibrary(void* library)
        {
        }

        /// <summary>The proxy's own code, below the category byte.</summary>
        public static uint GetProxyErrorCode(uint error)
        {
            return error & 0x00FFFFFFu;
        }

        /// <summary>The C++ runtime's delete; a null pointer is ignored.</summary>
        public static void DeleteNative(void* block)
        {
            if (block != null)
            {
                Marshal.FreeHGlobal(new IntPtr(block));
            }
        }

        public static void DestroyBlock(NativeBlockCore* block)
        {
        }

        /// <summary>Winsock's clean-up: nothing was started.</summary>
        public static int WSACleanup()
        {
            return 0;
        }
    }
}
