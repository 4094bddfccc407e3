/*
 * Settings for a string sanitizer: characters to replace, their replacement, and the maximum
 * length.
 */
namespace VideoOS.Mobile.Portable.Utilities {
    public interface ISanitizerConfiguration {
        string InvalidCharacters { get; set; }
        char ReplacingCharacter { get; set; }
        uint MaxAllowedLength { get; set; }
    }
}
