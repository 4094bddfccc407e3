namespace VideoOS.Common.SharedComponent.Options
{
    /// <summary>
    /// OptionAccessReportFormat Enum
    /// </summary>
    public enum OptionAccessReportFormat
    {
        /// <summary>
        /// A4 (210 x 297mm)
        /// </summary>
        A4,

        /// <summary>
        /// Letter(8.5 x 11 in)
        /// </summary>
        Letter
    };
}
