/*
 * Paths used to find two-step verification provider assemblies: a MOSPlugins folder under the OEM
 * folder in 32-bit Program Files, and a file-name pattern.
 */
using System;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification
{
    public class TwoStepsVerificationConsts
    {
        public static readonly string PluginFolder = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), CommonUtilities.OemResources.Instance.OemManifacturerProgramFilesFolderName, "MOSPlugins");
        public static readonly string PluginSeachPattern = "VideoOS.Mobile.TwoStepsVerification.*Provider.dll";
    }
}
