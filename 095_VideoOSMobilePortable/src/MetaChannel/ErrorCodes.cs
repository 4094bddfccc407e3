namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// Error code of a meta-channel command, carried as its decimal value in Command.ErrorCode.
    /// Ok is 0 (Command.GetErrorCode reads a missing code of a successful command as 0); a number
    /// that is not defined here reads back as Unknown.
    /// </summary>
    public enum ErrorCodes
    {
        Ok = 0,
        NoError = Ok,
        OK = Ok,
        Unknown = 1,
        WrongInputParameter,
        MissingInputParameter,
        InputParameterTooLong,
        WrongConnectionID,
        BadCommandType,
        BadCommandKind,
        ParserError,
        CommandProcessingError,
        TimeOutOfRange,
        ChannelNotAvailable,
        ConnectionDisconnected,
        UserIsDisabled,
        ErrorClientVersionNotSupported,
        SecondStepAuthentication,
        TimeOut,
        ConnectionDisconnecting,
        ParameterSanitizingError,
    }
}
