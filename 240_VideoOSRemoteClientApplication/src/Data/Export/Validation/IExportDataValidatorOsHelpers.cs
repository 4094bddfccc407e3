/*
 * Operating-system checks used when validating an export. One reports whether the optical recorder
 * at a drive letter is ready, as a ValidationResult. Three yes-or-no checks cover a known system
 * folder, directory access and long path support.
 */
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.OpticalMedia;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using Annotations = VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.Data.Export.Validation
{
    /// <summary>
    /// Implemented by <see cref="ExportDataValidatorOsHelpers"/>.
    /// </summary>
    public interface IExportDataValidatorOsHelpers
    {
        ValidationResult VerifyOpticalMediaReady(string recorderDriveLetter);

        bool IsKnownSystemFolder(string folder);

        bool CheckDirectoryAccess(string directory);

        bool GetLongPathsSupported();
    }
}
