namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// A request for a number of hardware devices
    /// </summary>
    public interface ILicenseRequest
    {
        /// <summary>
        /// The number of recording servers to request a new license for.
        /// </summary>
        int Recorders { get; set; }

        /// <summary>
        /// A list of all hardware that have been detected on the system
        /// </summary>
        IHardwareDictionary HardwareList { get; }

        /// <summary>
        /// Generates the license request as XML.
        /// </summary>
        /// <returns></returns>
        string GenerateLicenseRequestAsXml();

        /// <summary>
        /// Recorders has a setter but HardwareList does not; the list is still a mutable dictionary
        /// that IHardwareDictionary.AddHardware can grow. SnapshotOfCurrentHardwareToLicense is
        /// itself an ILicenseRequest, so every member here applies to it as well.
        /// </summary>
        string GenerateSerializedIntegrationRegistrations();

        /// <summary>
        /// Is true if this order requests a change in the number of licenses from the currently activated one (not the accounting book)
        /// </summary>
        /// <returns></returns>
        bool IsActivationRequired();

        /// <summary>
        /// Update license request data with data from the hardware object
        /// </summary>
        /// <param name="hardwareInfo"></param>
        void AddHardwareToRequest(IHardwareInfo hardwareInfo);

        /// <summary>
        /// A snapshot of the current recorders request converted to a future license
        /// </summary>
        ILicenseRequest SnapshotOfCurrentHardwareToLicense { get; }
    }
}
