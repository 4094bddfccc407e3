/*
 * Imports two static members from imv1.dll by their exact decorated entry names; ExactSpelling
 * stops the runtime from also trying names with an A or W suffix.
 */
using System;
using System.Runtime.InteropServices;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Native camera interface functions
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("imv1.dll", EntryPoint = "?StaticGetLensDescriptionCount@IMV_CameraInterface@@SAHXZ", ExactSpelling = true)]
        public static extern int StaticGetLensDescriptionCount();

        /// <summary>
        /// Returns only a raw pointer; callers have to marshal it into SLensDescription themselves.
        /// </summary>
        [DllImport("imv1.dll", EntryPoint = "?StaticGetLensDescription@IMV_CameraInterface@@SAPEBUSLensDescription@@XZ", ExactSpelling = true)]
        public static extern IntPtr StaticGetLensDescription();

        /// <summary>
        /// Lens description
        /// </summary>
        public struct SLensDescription
        {
            public IntPtr RPL;
            public IntPtr Name;
        }
    }
}
