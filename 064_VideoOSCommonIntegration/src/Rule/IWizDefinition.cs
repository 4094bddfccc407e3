/*
 * Wizard rule definition: ids, selection text, description lines and links,
 * Selected/ReadOnly/Hidden flags, and a counter-action flag. Init receives the ISelection,
 * Validate returns errors through out, and GetXml/SetXml write and read its settings.
 */
namespace VideoOS.Common.Integration.Rule
{
    public interface IWizDefinition
    {
        string UniqueId { get; }
        string FunctionName { get; }
        string SelectionText { get; }
        string[] DescriptionTextLines { get; }
        LinkParameter[] DescriptionLink { get; }
        bool Selected { get; set; }
        bool ReadOnly { get; set; }
        bool Hidden { get; set; }
        bool HasCounterAction { get; }
        void Init(ISelection selection);
        void SelectionChanged(string linkId);
        bool Validate(out string errorString);
        string GetXml();
        bool SetXml(string xml);
    }
}
