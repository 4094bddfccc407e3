/*
 * Defines the add-in's enumerations, each with explicit values starting at zero, except
 * ImageListIndex, whose None is -1. Because the values are explicit, integers that are stored or
 * cast keep their meaning only while these numbers stay unchanged.
 */
namespace VideoOS.Administration.AddIn
{
    internal enum BasicUserOperation
    {
        Create = 0,
        Edit = 1,
    }

    public enum CheckBoxActionType
    {
        Allow = 0,
        Deny = 1,
    }

    internal enum ConfigurationDevice
    {
        Camera = 0,
        Speaker = 1,
        Microphone = 2,
        Metadata = 3,
        Input = 4,
        Output = 5,
    }

    public enum DialogModeRole
    {
        Add = 0,
        Edit = 1,
        Copy = 2,
    }

    public enum DisplayTextType
    {
        Text = 0,
        Base64EncodePicture = 1,
    }

    public enum EnumNewBasicInfoErrorMessage
    {
        Unknown = 0,
        NameCannotBeEmpty = 1,
        NameTooLong = 2,
        IllegalCharacters = 3,
    }

    /// <summary>
    /// The first four members match EnumNewBasicInfoErrorMessage in both name and value; this
    /// variant adds the password errors 4 to 6.
    /// </summary>
    public enum EnumNewBasicUserErrorMessage
    {
        Unknown = 0,
        NameCannotBeEmpty = 1,
        NameTooLong = 2,
        IllegalCharacters = 3,
        PasswordCannotBeEmpty = 4,
        PasswordTooLong = 5,
        PasswordsDoNotMatch = 6,
    }

    public enum ExecuteGetNewReplaceHardwareResult
    {
        Success = 0,
        Failed = 1,
        Canceled = 2,
    }

    public enum FileChoice
    {
        FileFromMetadata = 0,
        SelectFile = 1,
    }

    public enum HardwareDetectionWizardMode
    {
        Express = 0,
        Automated = 1,
        Manual = 2,
        Hosted = 3,
        // The wizard seeded with the devices that the server detected (the detected devices page).
        DetectedAutomatically = 4,
    }

    public enum ImageListIndex
    {
        /// <summary>
        /// None is -1, below the range 0 to 17 that the other members use.
        /// </summary>
        None = -1,
        Checkmark = 0,
        Forbidden = 1,
        Unknown = 2,
        Pencil = 3,
        Running = 4,
        Error = 5,
        Warning = 6,
        /// <summary>
        /// Shares the value 6 with Warning, so the two are equal and cannot be told apart after a
        /// cast to int.
        /// </summary>
        Cancel = 6,
        Hardware = 7,
        Camera = 8,
        Microphone = 9,
        Speaker = 10,
        Input = 11,
        Output = 12,
        Hourglass = 13,
        FolderClosed = 14,
        FolderOpen = 15,
        InterconnectedHardware = 16,
        Metadata = 17,
    }

    internal enum Messure
    {
        inches = 0,
        centimeter = 1,
        percent = 2,
    }

    public enum Mode
    {
        Edit = 0,
        View = 1,
    }

    public enum SelectionType
    {
        Undefined = 0,
        SingleDevice = 1,
        SingleGroup = 2,
        All = 3,
    }
}
