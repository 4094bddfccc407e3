namespace VideoOS.Common
{
    /// <summary>
    /// A type safe version of the SectionSettings class that can only contain a single section of data.
    /// </summary>
    public class Settings : SectionSettings
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        public Settings()
        {

        }

        /// <summary>
        /// Initializes a new instance of the Settings class with parameters being the xml 
        /// encoded buffer containing all settings.
        /// </summary>
        /// <param name="xml">An XML formatted string</param>
        public Settings(string xml)
        {
            // With Reload every loaded setting is reported, even unchanged ones.
            LoadXml(xml, SettingsLoadMethod.Reload);
        }

        /// <summary>
        /// Set or update one setting value.
        /// </summary>
        /// <param name="name">Settings name</param>
        /// <param name="value">Setting value</param>
        public void Set(string name, string value)
        {
            // All values live under the empty section name, which SaveSectionAsXml writes as a
            // settings element without an attribute.
            base.Set("", name, value);
        }

        /// <summary>
        /// Get the value of one specific setting.
        /// Returns null if the setting does not exist.
        /// </summary>
        /// <param name="name">Setting name</param>
        /// <returns>Value of the setting.</returns>
        public string Get(string name)
        {
            return base.Get("", name);
        }

        /// <summary>
        /// Saves all settings to a XML formatted string.
        /// </summary>
        /// <returns>An XML formatted string with all settings</returns>
        public override string SaveAsXml()
        {
            // Saves only the empty section, so sections added through other paths, such as LoadXml
            // with a section attribute, are left out.
            return base.SaveSectionAsXml("");
        }
    }
}
