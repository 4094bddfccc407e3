/*
 * Implements INativeDismWrapper as one-line passthroughs to DismApi.dll, so DismSession reaches
 * DISM only through an interface. Each method returns the native HRESULT unchanged and leaves
 * every check to the caller. Pointers returned through out parameters refer to memory DISM
 * allocated, which the caller copies from and then frees with DismDelete. Strings are marshaled as
 * null-terminated UTF-16.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
namespace VideoOS.Installer.Common.Dism
{
    public class NativeDismWrapper : INativeDismWrapper
    {
        /// <summary>
        /// The runtime loads DismApi.dll on the first call rather than when the class loads, so a
        /// missing library shows up as DllNotFoundException from whichever call comes first,
        /// normally DismInitialize.
        /// </summary>
        private static class NativeMethods
        {
            /// <summary>
            /// The out pointer refers to a structure holding one wide-string pointer, which
            /// DismSession reads as DismString and then frees with DismDelete.
            /// </summary>
            [DllImport("DismApi.dll", CharSet = CharSet.Unicode)]
            public static extern int DismGetLastErrorMessage(out IntPtr ErrorMessage);

            [DllImport("DismApi.dll", CharSet = CharSet.Unicode)]
            public static extern int DismInitialize(DismSession.LogLevel LogLevel, [MarshalAs(UnmanagedType.LPWStr)] string LogFilePath, [MarshalAs(UnmanagedType.LPWStr)] string ScratchDirectory);

            [DllImport("DismApi.dll", CharSet = CharSet.Unicode)]
            public static extern int DismShutdown();

            /// <summary>
            /// session receives the handle that every later feature call takes and that
            /// DismCloseSession releases.
            /// </summary>
            [DllImport("DismApi.dll", CharSet = CharSet.Unicode)]
            public static extern int DismOpenSession([MarshalAs(UnmanagedType.LPWStr)] string ImagePath, [MarshalAs(UnmanagedType.LPWStr)] string WindowsDirectory, [MarshalAs(UnmanagedType.LPWStr)] string SystemDrive, out uint Session);

            [DllImport("DismApi.dll", CharSet = CharSet.Unicode)]
            public static extern int DismCloseSession(uint Session);

            /// <summary>
            /// Frees memory DISM returned through the other calls; the pointer must not be read
            /// afterwards.
            /// </summary>
            [DllImport("DismApi.dll", CharSet = CharSet.Unicode)]
            public static extern int DismDelete(IntPtr DismStructure);

            /// <summary>
            /// Feature receives a pointer to Count contiguous entries.
            /// </summary>
            [DllImport("DismApi.dll", CharSet = CharSet.Unicode)]
            public static extern int DismGetFeatures(uint Session, [MarshalAs(UnmanagedType.LPWStr)] string Identifier, DismSession.PackageIdentifier PackageIdentifier, out IntPtr Feature, out uint Count);

            /// <summary>
            /// SafeWaitHandle marshals as the underlying event handle, and its reference count
            /// keeps the handle open during the call. The progress delegate is marshaled to a
            /// function pointer and kept reachable for the duration of the call.
            /// </summary>
            [DllImport("DismApi.dll", CharSet = CharSet.Unicode)]
            public static extern int DismEnableFeature(
                uint Session,
                [MarshalAs(UnmanagedType.LPWStr)] string FeatureName,
                [MarshalAs(UnmanagedType.LPWStr)] string Identifier,
                DismSession.PackageIdentifier PackageIdentifier,
                [MarshalAs(UnmanagedType.Bool)] bool LimitAccess,
                [MarshalAs(UnmanagedType.LPWStr)] string SourcePaths,
                uint SourcePathCount,
                [MarshalAs(UnmanagedType.Bool)] bool EnableAll,
                SafeWaitHandle CancelEvent,
                [MarshalAs(UnmanagedType.FunctionPtr)] DismProgressCallback Progress,
                IntPtr UserData);

            /// <summary>
            /// RemovePayload also marshals as a BOOL; DismSession passes PackageName as null.
            /// </summary>
            [DllImport("DismApi.dll", CharSet = CharSet.Unicode)]
            public static extern int DismDisableFeature(uint Session, [MarshalAs(UnmanagedType.LPWStr)] string FeatureName, [MarshalAs(UnmanagedType.LPWStr)] string PackageName, [MarshalAs(UnmanagedType.Bool)] bool RemovePayload, SafeWaitHandle CancelEvent, [MarshalAs(UnmanagedType.FunctionPtr)] DismProgressCallback Progress, IntPtr UserData);

            /// <summary>
            /// featureInfo receives a single structure, which must be freed with DismDelete.
            /// </summary>
            [DllImport("DismApi.dll", CharSet = CharSet.Unicode)]
            public static extern int DismGetFeatureInfo(uint Session, [MarshalAs(UnmanagedType.LPWStr)] string FeatureName,
                [MarshalAs(UnmanagedType.LPWStr)] string Identifier, DismSession.PackageIdentifier PackageIdentifier, out IntPtr featureInfo);
        }

        /// <summary>
        /// Each wrapper forwards its arguments in the same order as the declaration it calls, since
        /// native arguments bind by position.
        /// </summary>
        public int DismGetLastErrorMessage(out IntPtr errorMessage)
        {
            return NativeMethods.DismGetLastErrorMessage(out errorMessage);
        }

        public int DismInitialize(DismSession.LogLevel logLevel, string logFilePath, string scratchDirectory)
        {
            return NativeMethods.DismInitialize(logLevel, logFilePath, scratchDirectory);
        }

        public int DismShutdown()
        {
            return NativeMethods.DismShutdown();
        }

        public int DismOpenSession(string imagePath, string windowsDirectory, string systemDrive, out uint session)
        {
            return NativeMethods.DismOpenSession(imagePath, windowsDirectory, systemDrive, out session);
        }

        public int DismCloseSession(uint session)
        {
            return NativeMethods.DismCloseSession(session);
        }

        public int DismDelete(IntPtr dismStructure)
        {
            return NativeMethods.DismDelete(dismStructure);
        }

        public int DismGetFeatures(uint session, string identifier, 
            DismSession.PackageIdentifier packageIdentifier, out IntPtr feature, out uint count)
        {
            return NativeMethods.DismGetFeatures(session, identifier, packageIdentifier, out feature, out count);  
        }

        public int DismEnableFeature(uint session,
                                     string featureName, 
                                     string identifier,
                                     DismSession.PackageIdentifier packageIdentifier,
                                     bool limitAccess,
                                     string sourcePaths,
                                     uint sourcePathCount,
                                     bool enableAll,
                                     SafeWaitHandle cancelEvent,
                                     DismProgressCallback progress,
                                     IntPtr userData)
        {
            return NativeMethods.DismEnableFeature(session, featureName, identifier, packageIdentifier, limitAccess, sourcePaths, sourcePathCount, enableAll, cancelEvent, progress, userData);
        }

        public int DismDisableFeature(uint session, string featureName, string packageName, bool removePayload, SafeWaitHandle cancelEvent, DismProgressCallback progress, IntPtr userData)
        {
            return NativeMethods.DismDisableFeature(session, featureName, packageName, removePayload, cancelEvent, progress, userData);
        }

        public int DismGetFeatureInfo(uint session, string featureName, string identifier,
            DismSession.PackageIdentifier packageIdentifier, out IntPtr featureInfo)
        {
            return NativeMethods.DismGetFeatureInfo(session, featureName, identifier, packageIdentifier, out featureInfo);
        }
    }
}
