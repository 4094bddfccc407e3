/*
 * Holds one lazily created, shared collection of the seven settings schemas, kept in the order
 * they are listed.
 */
using System.Collections.Generic;
using VideoOS.Mobile.Administrator.Admin.Mobile.DrarivelSettings;
using VideoOS.Mobile.Mappings;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.DrarivelSettings
{
    public class PropertiesSchema
    {
        /// <summary>
        /// The order of this list is the order in which the schemas are enumerated.
        /// </summary>
        public IEnumerable<IPropertiesSchema> PropertySchemas;

        static PropertiesSchema _propertiesSchema;
        /// <summary>
        /// Private, so the only instance is the one obtained through Instance.
        /// </summary>
        private PropertiesSchema()
        {
            PropertySchemas = new List<IPropertiesSchema>
            {
                new GeneralSettings(),
                new ConnectivitySettings(),
                new PerformanceSettings(),
                new InvestigationsSettings(),
                new NotificationsSettings(),
                new VideoUploadSettings(),
                new TwoStepsVerificationSettings()
            };
        }

        /// <summary>
        /// Builds the instance on first access and returns the same object afterwards.
        /// </summary>
        public static PropertiesSchema Instance => _propertiesSchema ?? (_propertiesSchema = new PropertiesSchema());
    }
}
