namespace VideoOS.Mobile.Portable
{
    /// <summary>
    /// Result of a CharactersSanitizer validation.
    /// </summary>
    public enum SanitizerError
    {
        NoError = 0,
        InvalidInputString,
        StringTooLong,
        InvalidCharacters,
    }
}
