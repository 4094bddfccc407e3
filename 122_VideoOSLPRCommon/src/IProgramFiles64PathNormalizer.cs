/*
 * Contract that turns a given path string into its normalized form.
 */
namespace VideoOS.LPR.Common
{
    public interface IProgramFiles64PathNormalizer
    {
        string Normalize(string path);
    }
}
