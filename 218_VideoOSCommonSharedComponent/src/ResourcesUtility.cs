/*
 * Turns client profile option values and resource keys into display text and images. Every string
 * lookup funnels into GetResourceString(string), which reads the culture-specific text from
 * ClientProfileResources and then replaces each {name} placeholder with a value from an OEM
 * resource package. The static constructor loads that package once, from an XML file beside the
 * assembly, and checks its signature before any member is first used. The enum overloads only
 * build a resource key. They either append the enum member's name to a fixed prefix or use a
 * switch that maps members to chosen keys.
 */
using System;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Xml;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Common.SharedComponent.Resources;
using VideoOS.Utilities.OemResource;
using System.Windows.Forms;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Utility class to localize descriptive text for property options.
    /// </summary>
    public static class ResourcesUtility
    {
        /// <summary>
        /// Looked up in the directory of this assembly, not in the working directory.
        /// </summary>
        private const string ResourceFilename = "resourcesSharedComponent.xml";
        /// <summary>
        /// Assigned once by the static constructor and shared by all callers.
        /// </summary>
        private static readonly OemResourcePackage OemResourcePackage;

        /// <summary>
        /// Gets the path of the OEM resource file located beside this assembly
        /// </summary>
        internal static string ResourceFilePath
        {
            get
            {
                string codeBase = typeof(ResourcesUtility).Assembly.GetName().CodeBase.ToLowerInvariant();
                // A code base without this prefix is used unchanged.
                if (codeBase.StartsWith("file:///"))
                {
                    codeBase = codeBase.Substring("file:///".Length);
                }
                return Path.Combine(Path.GetDirectoryName(codeBase), ResourceFilename);
            }
        }

        /// <summary>
        /// Runs once, before the first member access. If the file is missing or is not valid XML,
        /// Load throws, and the class then fails with a TypeInitializationException on this use and
        /// every later one.
        /// </summary>
        static ResourcesUtility()
        {
            XmlDocument document = new XmlDocument();
            document.Load(ResourceFilePath);
            OemResourcePackage = new OemResourcePackage(document);
            // A failed signature check only warns, through a modal dialog that blocks the calling
            // thread until it is dismissed. The package is kept and used afterward.
            if (!OemResourcePackage.ValidateSignature())
            {
                MessageBox.Show(Strings.ResourceTamperedDialogText, Strings.ResourceTamperedDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Fetches a localized resource string and replaces its OEM placeholders
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetResourceString(string key)
        {
            // ResourceManager.GetString returns null for an unknown key. Null, empty or whitespace
            // text skips the OEM step and is returned unchanged.
            string resourceString = ClientProfileResources.ResourceManager.GetString(key, ClientProfileResources.Culture);
            if (!string.IsNullOrWhiteSpace(resourceString))
            {
                // For example, a resource text 'Open {X}' becomes 'Open ' followed by the OEM
                // value named X.
                resourceString = ReplaceOemResource(resourceString);
            }
            return resourceString;
        }

        /// <summary>
        /// Returns the OEM resource value with the given name, or an empty string
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        internal static string GetOemResource(string name)
        {
            // A missing name and an item that is not a string item both yield an empty string. An
            // unknown placeholder is therefore removed from the text rather than left in it.
            OemResourceItemString item = OemResourcePackage.GetResourceItem(name) as OemResourceItemString;
            if (item != null)
            {
                return item.ResourceValue;
            }
            return string.Empty;
        }

        /// <summary>
        /// Replaces each {name} placeholder with the matching OEM resource value
        /// </summary>
        /// <param name="rawResourceString"></param>
        /// <returns></returns>
        internal static string ReplaceOemResource(string rawResourceString)
        {
            // The pattern matches a '{', then any run of non-whitespace characters, then a '}'.
            // Matches come from the original input, because reassigning rawResourceString below
            // does not change the string being searched.
            foreach (Match match in Regex.Matches(rawResourceString, @"\{\S*\}"))
            {
                string name = match.Value;
                if (!string.IsNullOrWhiteSpace(name))
                {
                    // Strips the braces, so {Name} looks up the OEM resource Name.
                    name = name.Replace("{", string.Empty);
                    name = name.Replace("}", string.Empty);
                }
                string oemValue = GetOemResource(name);
                // String.Replace swaps every occurrence. A placeholder repeated in the text is
                // therefore filled on its first match, and later matches of it find nothing left
                // to replace.
                rawResourceString = rawResourceString.Replace(match.Value, oemValue);
            }
            return rawResourceString;
        }

        /// <summary>
        /// Gets an image resource based on the key.
        /// </summary>
        /// <param name="key">The unique key of the resource.</param>
        /// <returns>The matching image resource.</returns>
        public static Bitmap GetResourceImage(string key)
        {
            // Images are looked up in the invariant culture, so unlike strings they do not follow
            // ClientProfileResources.Culture.
            var obj = ClientProfileResources.ResourceManager.GetObject(key, CultureInfo.InvariantCulture);
            var icon = obj as Icon;
            // An icon is converted to a new Bitmap. Any other non-Bitmap object, or a missing key,
            // gives null.
            if (icon != null)
                return icon.ToBitmap();

            return obj as Bitmap;
        }

        /// <summary>
        /// Returns the localized resource based on the OptionId
        /// </summary>
        /// <param name="optionId"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionId optionId)
        {
            // The key is the prefix plus the enum member name, so a member named X gives
            // ClientProfileSettingX.
            return GetResourceString("ClientProfileSetting" + optionId.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionShowHide
        /// </summary>
        /// <param name="optionShowHide"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionShowHide optionShowHide)
        {
            // Uses the same pattern with the ClientProfileValue prefix. If no resource matches,
            // the null from the lookup is returned.
            return GetResourceString("ClientProfileValue" + optionShowHide.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionAvailable
        /// </summary>
        /// <param name="optionAvailable"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionAvailable optionAvailable)
        {
            // Several enums share the ClientProfileValue prefix, so members with the same name in
            // different enums map to the same text.
            return GetResourceString("ClientProfileValue" + optionAvailable.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionYesNo
        /// </summary>
        /// <param name="optionYesNo"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionYesNo optionYesNo)
        {
            // Enum ToString on a value with no named member yields its number, so a cast value 7
            // would look up ClientProfileValue7.
            return GetResourceString("ClientProfileValue" + optionYesNo.ToString());
        }
        /// <summary>
        /// Returns the localized resource based on the OptionInclude
        /// </summary>
        /// <param name="optionInclude"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionInclude optionInclude)
        {
            return GetResourceString("ClientProfileValue" + optionInclude.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionEmptySpaces
        /// </summary>
        /// <param name="optionEmptySpaces"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionEmptySpaces optionEmptySpaces)
        {
            // The key starts empty, so a member not listed in the switch falls through with an
            // empty key, which is still passed to GetResourceString.
            string key = string.Empty;
            // Explicit cases map members to keys that do not follow the prefix-plus-name pattern;
            // for example, CustomLogo maps to ClientProfileValueLogoCustom.
            switch (optionEmptySpaces)
            {
                case OptionEmptySpaces.CompanyLogo:
                    key = "ClientProfileValueLogoCalbevia";
                    break;
                case OptionEmptySpaces.CustomLogo:
                    key = "ClientProfileValueLogoCustom";
                    break;
                case OptionEmptySpaces.Nothing:
                    key = "ClientProfileValueNothing";
                    break;
                case OptionEmptySpaces.BlackImage:
                    key = "ClientProfileValueLogoBlackImage";
                    break;
            }
            return GetResourceString(key);
        }

        /// <summary>
        /// Returns the localized resource based on the OptionCameraErrors
        /// </summary>
        /// <param name="optionCameraErrors"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionCameraErrors optionCameraErrors)
        {
            string key = string.Empty;
            // ShowAsOverlay shares its key with OptionServerErrors.ShowAsOverlay, so both enums
            // show the same text for it.
            switch (optionCameraErrors)
            {
                case OptionCameraErrors.ShowAsOverlay:
                    key = "ClientProfileValueOverlayShow";
                    break;
                case OptionCameraErrors.BlackImageWithOverlay:
                    key = "ClientProfileValueOverlayBlackImage";
                    break;
                // Hidden here uses the HideSeeHelp key. OptionServerErrors.Hidden and
                // OptionViewGridSpacer.Hide both use ClientProfileValueHide instead.
                case OptionCameraErrors.Hidden:
                    key = "ClientProfileValueHideSeeHelp";
                    break;
            }
            return GetResourceString(key);
        }

        /// <summary>
        /// Returns the localized resource based on the OptionServerErrors
        /// </summary>
        /// <param name="optionServerErrors"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionServerErrors optionServerErrors)
        {
            string key = string.Empty;
            switch (optionServerErrors)
            {
                case OptionServerErrors.ShowAsOverlay:
                    key = "ClientProfileValueOverlayShow";
                    break;
                case OptionServerErrors.Hidden:
                    key = "ClientProfileValueHide";
                    break;
            }
            return GetResourceString(key);
        }

        /// <summary>
        /// Returns the localized resource based on the OptionViewGridSpacer
        /// </summary>
        /// <param name="optionViewGridSpacer"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionViewGridSpacer optionViewGridSpacer)
        {
            string key = string.Empty;
            // Pixel widths map to keys with spelled-out numbers, so Pixel3 becomes
            // ClientProfileValuePixelThree.
            switch (optionViewGridSpacer)
            {
                case OptionViewGridSpacer.Hide:
                    key = "ClientProfileValueHide";
                    break;
                case OptionViewGridSpacer.Pixel1:
                    key = "ClientProfileValuePixelOne";
                    break;
                case OptionViewGridSpacer.Pixel2:
                    key = "ClientProfileValuePixelTwo";
                    break;
                case OptionViewGridSpacer.Pixel3:
                    key = "ClientProfileValuePixelThree";
                    break;
                case OptionViewGridSpacer.Pixel4:
                    key = "ClientProfileValuePixelFour";
                    break;
            }
            return GetResourceString(key);
        }

        /// <summary>
        /// Returns the localized resource based on the OptionApplicationMaximization
        /// </summary>
        /// <param name="optionApplicationMaximization"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionApplicationMaximization optionApplicationMaximization)
        {
            string key = string.Empty;
            // Only FullScreen and NormalWindow are mapped. Any other value uses the empty key.
            switch (optionApplicationMaximization)
            {
                case OptionApplicationMaximization.FullScreen:
                    key = "ClientProfileValueMaximizeFullscreen";
                    break;
                case OptionApplicationMaximization.NormalWindow:
                    key = "ClientProfileValueMaximizeNormal";
                    break;
            }
            return GetResourceString(key);
        }

        /// <summary>
        /// Returns the localized resource based on the OptionDefaultImageQuality
        /// </summary>
        /// <param name="optionDefaultImageQuality"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionDefaultImageQuality optionDefaultImageQuality)
        {
            return GetResourceString("ClientProfileValue" + optionDefaultImageQuality.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionDefaultFrameRate
        /// </summary>
        /// <param name="optionDefaultFrameRate"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionDefaultFrameRate optionDefaultFrameRate)
        {
            return GetResourceString("ClientProfileValue" + optionDefaultFrameRate.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionApplicationStartMode
        /// </summary>
        /// <param name="optionApplicationStartMode"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionApplicationStartMode optionApplicationStartMode)
        {
            return GetResourceString("ClientProfileValue" + optionApplicationStartMode.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionStartView
        /// </summary>
        /// <param name="optionStartView"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionStartView optionStartView)
        {
            return GetResourceString("ClientProfileValue" + optionStartView.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionBookmarkMode
        /// </summary>
        /// <param name="optionBookmarkMode"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionBookmarkMode optionBookmarkMode)
        {
            string key = string.Empty;
            // Detail maps to the AddDetail key and Unavailable to ClientProfileValueUnavailable.
            // Other values keep the empty key.
            switch (optionBookmarkMode)
            {
                case OptionBookmarkMode.Quick:
                    key = "ClientProfileValueBookmarkQuick";
                    break;
                case OptionBookmarkMode.Detail:
                    key = "ClientProfileValueBookmarkAddDetail";
                    break;
                case OptionBookmarkMode.Unavailable:
                    key = "ClientProfileValueUnavailable";
                    break;
            }
            return GetResourceString(key);
        }

        /// <summary>
        /// Returns the localized resource based on the OptionExportPath
        /// </summary>
        /// <param name="optionExportPath"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionExportPath optionExportPath)
        {
            return GetResourceString("ClientProfileValue" + optionExportPath.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionPrintReportHeadline
        /// </summary>
        /// <param name="optionPrintReportHeadline"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionPrintReportHeadline optionPrintReportHeadline)
        {
            return GetResourceString("ClientProfileValue" + optionPrintReportHeadline.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionMaxDecodingThreads
        /// </summary>
        /// <param name="optionMaxDecodingThreads"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionMaxDecodingThreads optionMaxDecodingThreads)
        {
            return GetResourceString("ClientProfileValue" + optionMaxDecodingThreads.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionDeinterlacing
        /// </summary>
        /// <param name="optionDeinterlacing"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionDeinterlacing optionDeinterlacing)
        {
            string key = string.Empty;
            // Default maps to the NoFilter key. The underscore-separated member names map to keys
            // without underscores, so Bob_Top becomes ClientProfileValueBobTop.
            switch (optionDeinterlacing)
            {
                case OptionDeinterlacing.Default:
                    key = "ClientProfileValueNoFilter";
                    break;
                case OptionDeinterlacing.Bob_Top:
                    key = "ClientProfileValueBobTop";
                    break;
                case OptionDeinterlacing.Bob_Bottom:
                    key = "ClientProfileValueBobBottom";
                    break;
                case OptionDeinterlacing.Content_Adaptive_Vertical_Temporal:
                    key = "ClientProfileValueContentAdaptiveVerticalTemporal";
                    break;
            }
            return GetResourceString(key);
        }

        /// <summary>
        /// Returns the localized resource based on the OptionTimeZone
        /// </summary>
        /// <param name="optionTimeZone"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionTimeZone optionTimeZone)
        {
            // Uses its own ClientProfileValueTimeZone prefix, so a member X gives
            // ClientProfileValueTimeZoneX.
            return GetResourceString("ClientProfileValueTimeZone" + optionTimeZone.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionDestinationTypes
        /// </summary>
        /// <param name="optionDestinationTypes"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionDestinationTypes optionDestinationTypes)
        {
            string key = string.Empty;
            // Both maps to the combined disk and media burner key.
            switch (optionDestinationTypes)
            {
                case OptionDestinationTypes.ToDisk:
                    key = "ClientProfileValueToDisk";
                    break;
                case OptionDestinationTypes.ToMediaBurner:
                    key = "ClientProfileValueToMediaBurner";
                    break;
                case OptionDestinationTypes.Both:
                    key = "ClientProfileValueToDiskMediaBurner";
                    break;
            }
            return GetResourceString(key);
        }

        /// <summary>
        /// Returns the localized resource based on the OptionRequired
        /// </summary>
        /// <param name="optionRequired"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionRequired optionRequired)
        {
            return GetResourceString("ClientProfileValue" + optionRequired.ToString());
        }
        /// <summary>
        /// Returns the localized resource based on the OptionEncryptionStrength
        /// </summary>
        /// <param name="optionEncryptionStrength"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionEncryptionStrength optionEncryptionStrength)
        {
            // The prefix is spelled EncryptStregth and has to match the resource key names
            // character for character; a member X gives ClientProfileValueEncryptStregthX.
            return GetResourceString("ClientProfileValueEncryptStregth" + optionEncryptionStrength.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionSkipGaps
        /// </summary>
        /// <param name="optionSkipGaps"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionSkipGaps optionSkipGaps)
        {
            return GetResourceString("ClientProfileValue" + optionSkipGaps.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionPtzPointAndClickMode
        /// </summary>
        /// <param name="optionPtzPointAndClickMode"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionPtzPointAndClickMode optionPtzPointAndClickMode)
        {
            return GetResourceString("ClientProfileValue" + optionPtzPointAndClickMode.ToString());
        }

        /// <summary>
        /// Returns the localized resource based on the OptionExportVideoClipType
        /// </summary>
        /// <param name="optionExportVideoClipType"></param>
        /// <returns></returns>
        public static string GetResourceString(OptionExportVideoClipType optionExportVideoClipType)
        {
            string key = string.Empty;
            // Audio and Video each have their own key, and Both maps to
            // ClientProfileValueAudioVideo.
            switch (optionExportVideoClipType)
            {
                case OptionExportVideoClipType.Audio:
                    key = "ClientProfileValueAudio";
                    break;
                case OptionExportVideoClipType.Video:
                    key = "ClientProfileValueVideo";
                    break;
                case OptionExportVideoClipType.Both:
                    key = "ClientProfileValueAudioVideo";
                    break;
            }
            return GetResourceString(key);
        }


    }
}
