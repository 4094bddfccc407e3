namespace VideoOS.RemoteClient.Application.Data.Export.Validation
{
    /// <summary>
    /// The result of validating an export (its data, destination and name): OK or what is wrong.
    /// </summary>
    public enum ValidationResult
    {
        OK,
        ViewItemRequired,
        DestinationRequired,
        ExportFolderIsIllegal,
        ExportFormatRequired,
        ExportNameRequired,
        ExportPathIsInvalid,
        ExportPathIsTooLong,
        InvalidCharactersInExportName,
        NoAudioToExport,
        NoMediaInOpticalRecorder,
        OpticalMediaIsInvalid,
        OpticalMediaIsNotBlank,
        PrePostTextsRequired,
        ProjectCommentRequired,
        ViewItemCommentRequired
    }
}
