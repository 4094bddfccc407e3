/*
 * Maps a selection string to a choice and to display text, and checks that it exists.
 */
namespace VideoOS.Common.Integration.Rule
{
    public interface IPicker
    {
        string GetChoice(string selection);
        string GetDisplayString(string selection);
        bool ValidateSelectionExists(string selection);
    }
}
