using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.Validation;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.OpticalMediaRecorder;
using VideoOS.RemoteClient.Plugin.Export;
using VideoOS.RemoteClient.Plugin.Export.ViewModels;
using Xunit;

namespace VideoOS.Tests.ExportPlugin
{
    /// <summary>The export workspace (120): a plug-in of the desktop client's plugin folder.</summary>
    public class ExportPluginTests
    {
        [Fact]
        public void TheExportWorkspaceMakesItsViewItemAndGivesTheExportJobTheWholeFolderForThePlayerFormatOnly()
        {
            // Made as 038's loader makes the plug-ins of the client's plugin folder (by its parameterless constructor): the
            // loader's scan of the assembly's exported types cannot run under Mono, whose missing WPF leaves the plug-in's
            // views (030's dialogs and controls, 194's timeline) unloadable.
            var contentType = (ContentTypeBase)Activator.CreateInstance(typeof(ExportContentType));
            Assert.Equal(KnownContentTypes.Export, contentType.Id);
            Assert.IsType(contentType.ViewItemType, contentType.GenerateViewItem());

            // As the export job asks each export plug-in for its exporters.
            string folder = Path.GetTempPath();
            var exportPlugin = (IExportPlugin)contentType;
            var settings = new ExporterSettings(DateTime.UtcNow.AddHours(-1), DateTime.UtcNow, new IExportSettings[0], folder) { ExportingSmartClientPlayerFormat = true };
            var mapping = exportPlugin.CreateExporters(settings).OfType<IFileMappingExporter>().Single().GetExportFileMappings(new DirectoryInfo(folder)).Cast<ViewerFolderMapping>().Single();
            Assert.True(mapping.IncludeSubFolders);
            Assert.Equal("", mapping.SourcePath);

            settings.ExportingSmartClientPlayerFormat = false;
            settings.ExportingVideoClip = true;
            Assert.Null(exportPlugin.CreateExporters(settings));
        }

        [Fact]
        public void TheCreateExportDialogRefusesAnEmptyNameAndAnExportWithoutDestination()
        {
            var exportData = new ExportData { ExportPath = @"C:\Exports", ExportToPath = true };
            var dialog = new CreateExportDialogViewModel(new OptionsNotLoaded(), new NoOpticalMediaRecorders(), new ExportDataValidator(new ExportDataValidatorOsHelpers(new RecorderManager(NullLogger.Instance))), exportData);

            dialog.BaseExportName = " ";
            Assert.False(string.IsNullOrEmpty(dialog.BaseExportNameValidationMessage));
            Assert.False(dialog.CanCreateExport);

            dialog.BaseExportName = "Entrance";
            Assert.Null(dialog.BaseExportNameValidationMessage);

            // No folder, and no optical media recorder on this machine.
            dialog.ExportToPath = false;
            Assert.False(string.IsNullOrEmpty(dialog.CombinedValidationMessage));
            Assert.False(dialog.CanCreateExport);

            // Validating leaves the export data as it was until the export is created.
            Assert.True(exportData.ExportToPath);
        }

        /// <summary>The client's options before they are loaded from the server: none is set.</summary>
        private class OptionsNotLoaded : IOptionManager
        {
            public event EventHandler<OptionChangedEventArgs> OptionChanged { add { } remove { } }
            public event EventHandler OptionsLoaded { add { } remove { } }
            public OptionBase GetOption(OptionId optionId) => null;
            public SortedList<int, OptionBase> GetOptions(OptionGroup group) => new SortedList<int, OptionBase>();
            public bool Save(IList<OptionBase> options, bool sendEvents = true) => false;
            public void ExportOptionSettings(out Guid customSettingsIdTo2020R3, out VideoOS.Shared.ServerAPI.CustomSettingData customSettingDataTo2020R3,
                out Guid customSettingsIdFrom2021R1, out VideoOS.Shared.ServerAPI.CustomSettingData customSettingDataFrom2021R1) => throw new NotSupportedException();
            public void Dispose() { }
        }

        /// <summary>A machine without optical media recording software.</summary>
        private class NoOpticalMediaRecorders : IOpticalMediaProvider
        {
            public bool IsPrerequisitesSatisfied => false;
            public void DetectRecorders() { }
            public ReadOnlyCollection<OpticalMediaRecorderViewModel> DetectedRecorders => new List<OpticalMediaRecorderViewModel>().AsReadOnly();
        }
    }
}
