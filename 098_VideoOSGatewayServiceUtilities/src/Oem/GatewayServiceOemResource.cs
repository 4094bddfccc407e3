/*
 * Loads resources.xml from the folder of the executing assembly, checks its signature once in the
 * constructor, and then serves named strings from it. Each property passes its own name through
 * CallerMemberName, so CompanyNameShort looks up the item called CompanyNameShort. Every property
 * read repeats the lookup.
 */
using System.IO;
using VideoOS.Utilities.OemResource;
using System.Xml;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace VideoOS.GatewayService.Utilities.Oem
{
    public class GatewayServiceOemResource : IGatewayServiceOemResource
    {
        private readonly OemResourcePackage _oemResourcePackage;

        private static string _resourceFilePath =>
            Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "resources.xml");

        public string CompanyNameShort => GetResourceString();

        public string ApiGatewayDisplayName => GetResourceString();

        public string ApiGatewayInstallDir => GetResourceString();

        public GatewayServiceOemResource()
        {
            XmlDocument xmldocument = new XmlDocument();
            xmldocument.Load(_resourceFilePath);
            _oemResourcePackage = new OemResourcePackage(xmldocument);
            // A failed signature check stops construction, so no instance serves values from an
            // unverified file.
            if (!_oemResourcePackage.ValidateSignature())
                throw new InvalidOemResourceException("Invalid OEM Resource file. File might have been tampered with");
        }

        protected string GetResourceString([CallerMemberName] string name = "")
        {
            // A missing item and a value that is not a string both end as null, and so both throw
            // below.
            var resourceString = _oemResourcePackage.GetResourceItem(name)?.ResourceValueAsObject as string;

            if (resourceString == null)
            {
                throw new InvalidOemResourceException("Unable to find OEM Resource, name: " + name);
            }

            return resourceString;
        }
    }
}
