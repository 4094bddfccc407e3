/*
 * Loads resources.xml from the directory of the executing assembly and rejects the file with
 * InvalidOemResourceException when its signature does not validate. It then serves named strings
 * from the package. Each property passes its own name through CallerMemberName, so
 * CompanyNameShort looks up the item "CompanyNameShort" on every access.
 */
using System.Xml;

using VideoOS.Utilities.OemResource;

namespace VideoOS.GatewayService.Utilities.Oem;

public class GatewayServiceOemResource : IGatewayServiceOemResource
{
    private readonly OemResourcePackage _oemResourcePackage;

    private static string _resourceFilePath => Path.Combine(Path.GetDirectoryName(
        System.Reflection.Assembly.GetExecutingAssembly().Location), "resources.xml");

    public string CompanyNameShort => GetResourceString();
    public string ApiGatewayDisplayName => GetResourceString();
    public string ApiGatewayInstallDir => GetResourceString();

    public GatewayServiceOemResource()
    {
        var doc = new XmlDocument();
        doc.Load(_resourceFilePath);

        _oemResourcePackage = new OemResourcePackage(doc);

        if (!_oemResourcePackage.ValidateSignature())
        {
            throw new InvalidOemResourceException("Invalid OEM Resource file. File might have been tampered with");
        }
    }
    

    protected string GetResourceString([System.Runtime.CompilerServices.CallerMemberName] string name = "")
    {
        var find = _oemResourcePackage.GetResourceItem(name);

        // A missing item, or one whose value is not a string, throws instead of returning null.
        if (find?.ResourceValueAsObject is not string ret)
            throw new InvalidOemResourceException("Unable to find OEM Resource, name: " + name);

        return ret;
    }
}
