/*
 * Adds an IsInline test to EditControlDisplayMode that is true only for the InlineSelect and
 * InlineMultiSelect modes.
 */
using VideoOS.Platform.Search.FilterConfigurations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils
{
    public static class EditControlDisplayModeExtensions
    {
        public static bool IsInline(this EditControlDisplayMode displayMode)
        {
            return displayMode == EditControlDisplayMode.InlineSelect || displayMode == EditControlDisplayMode.InlineMultiSelect;
        }
    }
}
