using System.Reflection;

[assembly: AssemblyProduct(ProductInfo.ProductName)]
[assembly: AssemblyCompany(ProductInfo.Company)]
[assembly: AssemblyCopyright(ProductInfo.Copyright)]
[assembly: AssemblyTrademark(ProductInfo.Trademark)]

[assembly: AssemblyVersion(ProductInfo.Major + "." + ProductInfo.Minor + ".0.0")]
[assembly: AssemblyFileVersion(ProductInfo.ProductVersion)]

/// <summary>
/// Members are const so the assembly attributes above can use them. The class is abstract and is
/// not meant to be instantiated.
/// </summary>
public abstract class ProductInfo
{
	public const string ProductName = "MeltaLio Smart Client Alarm Matrix";
	public const string Company = "Northwind Video Ltd";
	public const string Copyright = "Copyright © 2000-2017 Northwind Video Ltd. All rights reserved";
	public const string Trademark = "";


	public const string Major = "2";
	public const string Minor = "2";
	public const string  Build = "101";
	public const string BuildDate = "14-08-2019 15:04:04";
	public const string Revision = "1";

    public const string CommunicationVersion = "2.2";



#pragma warning disable 1591
	public const string ProductVersion = Major + "." + Minor + "." + Build + "." + Revision ;

#pragma warning restore 1591

	protected ProductInfo()
	{
	}
}
