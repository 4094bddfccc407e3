/*
 * Declares validation of export data, where each check returns a ValidationResult that
 * GetErrorMessage or GetSimpleErrorMessage turns into text. ValidateExportDataFull also takes an
 * option manager. The separate checks cover items, formats, base name, path, path length and path
 * name. The path length check takes its limit as an argument, which
 * GetMaximumAllowedExportPathLength can work out from the same export data.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.VideoClip;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Export.resources;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.VideoText;

namespace VideoOS.RemoteClient.Application.UI.Export.DataValidation
{
    /// <summary>
    /// Implemented by <see cref="ExportDataValidator"/>.
    /// </summary>
    public interface IExportDataValidator
    {
        string GetErrorMessage(ValidationResult validationResult);

        ValidationResult ValidateExportPath(IExportData exportData);

        string GetSimpleErrorMessage(ValidationResult validationResult);

        ValidationResult ValidateExportDataFull(IExportData exportData, IOptionManager optionManager);

        // The steps of the full validation that the export plug-in's (120) dialogs run one by one.
        ValidationResult ValidateExportItems(IExportData exportData);

        /// <summary>
        /// validateProjectComment lets a caller include or leave out the project comment in the
        /// format check.
        /// </summary>
        ValidationResult ValidateExportFormats(IExportData exportData, IOptionManager optionManager, bool validateProjectComment);

        ValidationResult ValidateBaseExportName(IExportData exportData);

        int GetMaximumAllowedExportPathLength(IExportData exportData);

        /// <summary>
        /// Pass the limit from GetMaximumAllowedExportPathLength for the same export data, so that
        /// the limit and the checked path agree.
        /// </summary>
        ValidationResult ValidateExportPathLength(IExportData exportData, int maximumAllowedLength);

        ValidationResult ValidateExportPathName(IExportData exportData);
    }
}
