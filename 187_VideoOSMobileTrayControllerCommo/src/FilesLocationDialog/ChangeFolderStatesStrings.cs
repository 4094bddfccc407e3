using System.Collections.Generic;

namespace VideoOS.Mobile.TrayController.Common.FilesLocationDialog
{
    /// <summary>
    /// The text the location dialog shows for each export folder change state.
    /// </summary>
    public static class ChangeFolderStatesStrings
    {
        public static IReadOnlyDictionary<ChangeFolderStates, string> ResourceDictionary { get; } =
            new Dictionary<ChangeFolderStates, string>
            {
                { ChangeFolderStates.Done, Properties.Resources.ExportsUserControl_UpdateChangeLocationDirStatus_Done },
                { ChangeFolderStates.Waiting, Properties.Resources.ExportsUserControl_UpdateMoveProgress_Waiting },
                { ChangeFolderStates.Processing, Properties.Resources.ExportUserControl_ChangeExportLocation_Processing },
                { ChangeFolderStates.Unreachable, Properties.Resources.BaseUserControl_Status_Unreachable },
            };
    }
}
