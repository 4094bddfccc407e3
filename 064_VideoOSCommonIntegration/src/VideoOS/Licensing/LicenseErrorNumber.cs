namespace VideoOS.Licensing
{
    /// <summary>
    /// License errors.
    /// </summary>
    public enum LicenseErrorNumber
    {

        /// <summary>
        /// No error.
        /// </summary>
        NoError,

        /// <summary>
        /// License is missing.
        /// </summary>
        Missing = 0x13880,

        /// <summary>
        /// License is expired.
        /// </summary>
        Expired = 0x13881,

        /// <summary>
        /// Server name in license is invalid.
        /// </summary>
        InvalidServerName = 0x13882,

        /// <summary>
        /// Hard disk serial number in license is invalid.
        /// </summary>
        InvalidHardDiskSerialNumber = 0x13884,

        /// <summary>
        /// MAC address in license is invalid.
        /// </summary>
        InvalidMacAddress = 0x13888,

        /// <summary>
        /// Invalid Sid in license.
        /// </summary>
        InvalidSid = 0x13890,

        /// <summary>
        /// Invalid times synchronization count in license.
        /// </summary>
        InvalidSLC = 0x138A0,

        /// <summary>
        /// Decription failure.
        /// </summary>
        LicenseDecryptFailure = 0x138C0,

        /// <summary>
        /// Signature in license is invalid.
        /// </summary>
        InvalidSignature = 0xC3580,

        /// <summary>
        /// XML signature in license is invalid.
        /// </summary>
        InvalidSignatureXml = 0x13980,

        /// <summary>
        /// License file is invalid.
        /// </summary>
        InvalidLicenseFile = 0x13A80,

        /// <summary>
        /// License storage decryption failed.
        /// </summary>
        TemporaryLicenseStorageDecryptFailed = 0x13C80,

        /// <summary>
        /// Cannot get recorder license.
        /// </summary>
        ErrorGettingRecorderLicense = 0x14080,

        /// <summary>
        /// License storage is not initialized.
        /// </summary>
        TemporaryLicenseStorageNotInitialized = 0x14880,

        /// <summary>
        /// License storage is not confirmed.
        /// </summary>
        TemporaryLicenseStorageNotConfirmed = 0x14881,

        /// <summary>
        /// License storage failed to open database connection.
        /// </summary>
        TemporaryLicenseStorageNoDatabaseConnection = 0x14882,

        /// <summary>
        /// License storage is not found.
        /// </summary>
        TemporaryLicenseStorageNotFound = 0x14883,

        /// <summary>
        /// License storage has no data.
        /// </summary>
        TemporaryLicenseStorageNoData = 0x14884,

        /// <summary>
        /// License storage data is invalid.
        /// </summary>
        TemporaryLicenseStorageDataNotValid = 0x14885,

        /// <summary>
        /// License storage home site is not defined.
        /// </summary>
        TemporaryLicenseStorageNoHomeSite = 0x14886,

        /// <summary>
        /// License storage data format is invalid.
        /// </summary>
        TemporaryLicenseStorageFormatInvalid = 0x14887,

        /// <summary>
        /// Generic license error.
        /// </summary>
        GeneralLicenseError = 0x148E8,

        /// <summary>
        /// Username and password not found.
        /// </summary>
        UserNameAndPasswordNotFound = 0x148E9,

        /// <summary>
        /// No Sid field exists in license.
        /// </summary>
        SlcNotFound = 0x148EA,

        /// <summary>
        /// Current Sid field has activated.
        /// </summary>
        SlcRegisteredOnOtherLogOn = 0x148EB,

        /// <summary>
        /// Sid field does not match current computer.
        /// </summary>
        MismatchOnComputerSid = 0x148EC,

        /// <summary>
        /// Access denied.
        /// </summary>
        AccessDenied = 0x148ED,

        /// <summary>
        /// Too many camera requested.
        /// </summary>
        TooManyCamerasRequested = 0x148EE,

        /// <summary>
        /// Too many hardware devices requested.
        /// </summary>
        TooManyHardwareDevicesRequested = 0x148EF,

        /// <summary>
        /// Too many interconnected cameras requested.
        /// </summary>
        TooManyInterconnectedCamerasRequested = 0x148F0,

        /// <summary>
        /// Too many recorders requested.
        /// </summary>
        TooManyRecordersRequested = 0x148F1,

        /// <summary>
        /// No SLcN in license to activate.
        /// </summary>
        SlcNotRegistered = 0x148F2,

        /// <summary>
        /// SLcN in license is already used by another user.
        /// </summary>
        SlcAlreadyInUse = 0x148F3,

        /// <summary>
        /// Activation limit exceeded.
        /// </summary>
        ActivationLimitExceeded = 0x148F4,

        /// <summary>
        /// License activation server communication failed.
        /// </summary>
        LicenseActivationServerCommunicationFailed = 0x148F5,

        /// <summary>
        /// Actication mode is invalid.
        /// </summary>
        UnsupportedLicensingMode = 0x148F6,

        /// <summary>
        /// License grace feature information is invalid.
        /// </summary>
        GraceInformationInvalid = 0x15BA9,

        /// <summary>
        /// License grace SLC is invalid.
        /// </summary>
        GraceLicenseSidInvalid = 0x15BAA,
        // Values the management server (059) uses; appended so that the numbers above stay.
        FailedToObtainSlc = 0x15BAB,
        FeaturesNotAvailable = 0x15BAC,
        InvalidHwLicenseMode = 0x15BAD,
        RecorderLicenseException = 0x15BAE,
        SkuFormatError = 0x15BAF
    }
}
