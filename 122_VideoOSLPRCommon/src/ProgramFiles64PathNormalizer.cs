/*
 * Removes every " (x86)" from a path, so "C:\Program Files (x86)\A" becomes "C:\Program Files\A";
 * the match is case-sensitive.
 */
namespace VideoOS.LPR.Common
{
    public class ProgramFiles64PathNormalizer : IProgramFiles64PathNormalizer
    {
        public string Normalize(string path)
        {
            return path.Replace(" (x86)", "");
        }
    }
}
