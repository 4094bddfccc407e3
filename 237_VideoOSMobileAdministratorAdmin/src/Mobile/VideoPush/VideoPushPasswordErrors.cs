/*
 * Possible results of validating a video push password and its repeat.
 */
namespace VideoOS.Mobile.Administrator.Admin.Mobile.VideoPush
{
    internal enum VideoPushPasswordErrors
    {
        RepeatDoesNotMatch,
        CannotBeEmpty,
        ComplexityNotMet,
        Ok,
    }
}
