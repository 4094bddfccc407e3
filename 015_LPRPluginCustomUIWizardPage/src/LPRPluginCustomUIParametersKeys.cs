/*
 * Holds the parameter key that carries the page's restart choice as "yes" or "no".
 */
namespace LPRPluginCustomUIWizardPage
{
    public class LPRPluginCustomUIParametersKeys
    {
        public const string RestartEventServerParameter = "RESTARTEVENTSERVER";
    }
}
