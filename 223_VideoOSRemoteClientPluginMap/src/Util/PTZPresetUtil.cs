using System;
using VideoOS.EventServer.Communication.Map.Client;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;

namespace VideoOS.RemoteClient.Plugin.Map.Util
{
    internal static class PTZPresetUtil
    {
        /// <summary>
        /// Returns false for a home preset, as marked by the stored flag or by the item name
        /// matching the home preset label, and true otherwise.
        /// </summary>
        internal static bool ShouldCallMoveTo(this VisualElement ve)
        {
            String displayXMLValue = XMLHandling.ReadSingleXMLElement(ve.DisplayXML, Constants.PtzPresetIsHomeXMLElementName);
            bool parsedSuccessfully = true;
            bool isHome = false;
            if (!string.IsNullOrWhiteSpace(displayXMLValue))
            {
                // The result of TryParse goes to isHome and the parsed value goes to
                // parsedSuccessfully. The home check below therefore needs both a successful parse
                // and the stored value true.
                isHome = bool.TryParse(displayXMLValue, out parsedSuccessfully);
            }

            // If the PTZCamera preset is set to home location
            if (isHome && parsedSuccessfully)
            {
                return false;
            }

            // A stored "False" sets parsedSuccessfully to false, so the name match cannot return
            // false for this item. A missing element keeps it true, so the name decides. A null
            // Name throws here.
            bool presetIsHome = ve.Name.Equals(MapResources.ContextMenu_PTZCameraLive_PresetHome);
            // If the PTZCamera preset is home location, but was not XML tagged as so, then it should not call MoveTo, same as if the previous check was done
            if (presetIsHome && parsedSuccessfully)
            {
                return false;
            }

            return true;
        }
    }
}
