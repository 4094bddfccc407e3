namespace VideoOS.Common.Integration.WebApi
{
    /// <summary>
    /// Recording server version.
    /// </summary>
    public enum RecorderVersion
    {
        /// <summary>
        /// Old version.
        /// </summary>
        Version132,
        /// <summary>
        /// Version.
        /// </summary>
        Version201,
        /// <summary>
        /// Version.
        /// </summary>
        Version202,
        /// <summary>
        /// Version.
        /// </summary>
        Version203,
        /// <summary>
        /// Version.
        /// </summary>
        Version211,
        /// <summary>
        /// Version.
        /// </summary>
        Version212,
        /// <summary>
        /// Version.
        /// </summary>
        Version221,
        /// <summary>
        /// Version.
        /// </summary>
        Version222,
        /// <summary>
        /// Version.
        /// </summary>
        Version223,

        // The versions after these, and the release names under which the recorder and the
        // server's WebApiRecorderEntryBase.CreateRecorderEntry name all of them (each
        // RecorderEntryNNNWebApi of the server names its version under an older name as well).
        V2023R3_731,
        V2023R3_742,
        V2023R3_751,
        V2024R1_752,
        V2024R2,
        V2025R1_841,
        V2025R1_851,
        V2025R2,
        V2025R3_901,
        V18,
        None,
        V1,
        V2022R2_611 = Version132,
        V2022R3 = Version201,
        V2022R3_684 = Version202,
        V2023R1 = Version203,
        V2023R1_711 = Version211,
        V2023R2 = Version212,
        V2023R3_712 = Version221,
        V2023R3_721 = Version222,
        V2023R3_722 = Version223,
        Version242 = V2024R2,
        Api251WebApi = V2025R1_841,
        Since2020R1 = V2025R1_851,
        v2022r3 = V2025R2,
        _2_6_1_0 = V2025R3_901,
    }
}
