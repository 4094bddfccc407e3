/*
 * Forwards each call to the native DriverProxy: creating, calling and destroying proxy devices,
 * discovery components and driver libraries, plus helpers for error codes and native memory. Every
 * pointer returned here is unmanaged and belongs to the caller, who must release it once with the
 * matching Destroy or Free function. Call functions return an error code, where 0 means success.
 * GetProxyErrorCode extracts the proxy's own code from such an error.
 */
using DriverProxyNative;

/// <summary>
/// The wrapper's native functions: the client of the driver proxy and of the discovery component,
/// and the C++ runtime's helpers (stubs/DriverProxyNative).
/// </summary>
internal static unsafe class Module1
{
    /// <summary>
    /// Release the result with DestroyInternalDevice; InteropDevice.ReleaseDevice does so and
    /// clears its pointer.
    /// </summary>
    public static InternalDevice* CreateInternalDevice(string driverDll, string server, string credentials, string proxyName, out uint error) =>
        DriverProxy.CreateInternalDevice(driverDll, server, credentials, proxyName, out error);

    public static uint CallDevice(InternalDevice* device, string function, object[] arguments, out object[] results) =>
        DriverProxy.CallDevice(device, function, arguments, out results);

    public static void DestroyInternalDevice(InternalDevice* device) => DriverProxy.DestroyInternalDevice(device);

    /// <summary>
    /// Release the result with DestroyDiscovery; DeviceDiscoveryWrapper.ReleaseResources does so.
    /// </summary>
    public static DiscoveryInterface* CreateDiscovery(string cachePath, string nativeDriverPath, out uint error) =>
        DriverProxy.CreateDiscovery(cachePath, nativeDriverPath, out error);

    public static uint CallDiscovery(DiscoveryInterface* discovery, string function, object[] arguments, out object[] results) =>
        DriverProxy.CallDiscovery(discovery, function, arguments, out results);

    public static void DestroyDiscovery(DiscoveryInterface* discovery) => DriverProxy.DestroyDiscovery(discovery);

    /// <summary>
    /// Release the result with FreeDriverLibrary.
    /// </summary>
    public static void* LoadDriverLibrary(string driverDll, out uint error) => DriverProxy.LoadDriverLibrary(driverDll, out error);

    public static uint CallDriverLibrary(void* library, string function, object[] arguments, out object[] results) =>
        DriverProxy.CallDriverLibrary(library, function, arguments, out results);

    public static void FreeDriverLibrary(void* library) => DriverProxy.FreeDriverLibrary(library);

    public static uint GetProxyErrorCode(uint error) => DriverProxy.GetProxyErrorCode(error);

    public static void DeleteNative(void* block) => DriverProxy.DeleteNative(block);

    public static void DestroyBlock(NativeBlockCore* block) => DriverProxy.DestroyBlock(block);

    public static int WSACleanup() => DriverProxy.WSACleanup();
}
