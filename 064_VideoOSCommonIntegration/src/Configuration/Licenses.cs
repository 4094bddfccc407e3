/*
 * Gives Guid-keyed access to the licences held in the manager's LicenseItems, adding, reading and
 * removing them there. The byte overloads turn UTF-16 bytes into text through License.ToText
 * before adding. Each well-known licence has a getter and an adder that repeat the same GUID
 * literal, so the two must be changed together.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Licence access keyed by GUID, with fixed IDs for the server, owner, sites and DRARIVEL licence
    /// records.
    /// </summary>
    public class Licenses
    {
        private ConfigurationManager configurationManager;

        public Licenses(ConfigurationManager configurationManager)
        {
            this.configurationManager = configurationManager;
        }

        public License this[Guid id]
        {
            get { return configurationManager.LicenseItems.GetLicenseByLicenseId(id); }
        }

        public License Add(Guid id, string data)
        {
            return configurationManager.LicenseItems.AddNew(id, data);
        }

        public License Add(Guid id, byte[] data)
        {
            // A null array becomes null text, which is then passed on to the string overload.
            return Add(id, License.ToText(data));
        }

        public void Remove(Guid id)
        {
            configurationManager.LicenseItems.Remove(id);
        }

        public License GetServerLicense()
        {
            return configurationManager.LicenseItems.GetLicenseByLicenseId(new Guid("94F58776-84BD-44DB-B19B-851F1D53A832"));
        }
        public void AddServerLicense(string data)
        {
            // This uses the same ID as GetServerLicense, and the created License is not returned.
            Add(new Guid("94F58776-84BD-44DB-B19B-851F1D53A832"), data);
        }
        public void AddServerLicense(byte[] data)
        {
            AddServerLicense(License.ToText(data));
        }

        public void AddLicenseOwner(String data)
        {
            // The licence is stored under the same ID that LicenseOwner reads.
            Add(new Guid("464F449A-A14F-4131-B86E-24F16B82DEFB"), data);
        }

        public void AddSitesInformation(String data)
        {
            // The licence is stored under the same ID that SitesInformation reads.
            Add(new Guid("6F1E043A-B0FA-421D-957F-2474327112AA"), data);
        }

        public void AddDrarivelLicense(String data)
        {
            // The licence is stored under the same ID that DrarivelLicense reads.
            Add(new Guid("B1CB8385-EC7E-492B-B046-1B84E378CB71"), data);
        }

        public License LicenseOwner
        {
            get { return configurationManager.LicenseItems.GetLicenseByLicenseId(new Guid("464F449A-A14F-4131-B86E-24F16B82DEFB")); }
        }

        public License SitesInformation
        {
            get { return configurationManager.LicenseItems.GetLicenseByLicenseId(new Guid("6F1E043A-B0FA-421D-957F-2474327112AA")); }
        }

        public License DrarivelLicense
        {
            get { return configurationManager.LicenseItems.GetLicenseByLicenseId(new Guid("B1CB8385-EC7E-492B-B046-1B84E378CB71")); }
        }
    }
}
