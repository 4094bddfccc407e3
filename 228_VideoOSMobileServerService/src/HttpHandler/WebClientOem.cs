/*
 * Branding parts of the web client JSON: the OEM asset paths and accent color, and the co-branding
 * logo paths and link.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities.Json;

namespace VideoOS.Mobile.Server.Service.HttpHandler
{
    class WebClientOem
    {
        /// <summary>
        /// Indexes into AccentColor, with Max being the array length of 3.
        /// </summary>
        public enum Rgb
        {
            R = 0x00,
            G = 0x01,
            B = 0x02,
            Max = 0x03
        }

        [JsonElement("RGB")]
        public byte[] AccentColor { get; set; }

        [JsonElement("Logo")]
        public string LogoPath { get; set; }

        [JsonElement("Slogan")]
        public string SloganPath { get; set; }

        [JsonElement("Image")]
        public string ImagePath { get; set; }
        
        [JsonElement("Icon")]
        public string FaviconPath { get; set; }
    }

    class WebClientCobrand
    {

        /// <summary>
        /// JSON names differ from property names here: LogoWebPath is sent as Slogan and
        /// LogoSmallPath as Logo.
        /// </summary>
        [JsonElement("Slogan")]
        public string LogoWebPath { get; set; }

        [JsonElement("Logo")]
        public string LogoSmallPath { get; set; }

        [JsonElement("Link")]
        public string Link { get; set; }
    }
}
