/*
 * Identifies the service with a ServiceId, a ReportedServiceId and a certificate password read
 * under the key in NameCertificatePassword. Both ids start from the constructor value.
 * InitFromCollection reads all three, while ConvToCollection writes back the password and the
 * reported id but not ServiceId.
 */
using System;
using System.Collections.Specialized;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Configuration.Section
{

    public class IdentificationConfig : IConfigSection
    {
        public IdentificationConfig(Guid value)
        {
            ReportedServiceId = ServiceId = value;
        }

        public string CertificatePassword { get; private set; }

        public Guid ServiceId { get; private set; }

        public Guid ReportedServiceId { get; private set; }

        public const string NameCertificatePassword = "kluch";

        public const string NameServiceId = "ServiceId";
        public const string NameReportedServiceId = "ReportedServiceId";

        #region IConfigSection Members

        public string SectionName
        {
            get { return "Identification"; }
        }

        public bool InitFromCollection(NameValueCollection section)
        {
            bool result = true;
            try
            {
                CertificatePassword = section[NameCertificatePassword];
            }
            catch
            {
                result = false;
            }
            try
            {
                // A missing or malformed ServiceId throws, which marks the result false and keeps
                // the earlier value.
                ServiceId = new Guid(CharactersSanitizer.Sanitized(section[NameServiceId]));
            }
            catch
            {
                result = false;
            }
            try
            {
                Guid reportedGuid;
                // ReportedServiceId follows ServiceId unless the section holds a parsable id of
                // its own, so with no key both ids match. This runs after ServiceId so the
                // fallback sees the value just read.
                if (Guid.TryParse(CharactersSanitizer.Sanitized(section[NameReportedServiceId]), out reportedGuid))
                {
                    ReportedServiceId = reportedGuid;
                }
                else
                {
                    ReportedServiceId = ServiceId;
                }
            }
            catch
            {
                // Failures here never change the returned result.
                ReportedServiceId = ServiceId;
            }

            return result;
        }

        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                serverSection[NameCertificatePassword] = CertificatePassword;
            }
            catch
            {
                result = false;
            }
            try
            {
                serverSection[NameReportedServiceId] = ReportedServiceId.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }

        #endregion
    }
}
