namespace VideoOS.Configuration
{
    /// <summary>
    /// Summary description for ProductInfo.
    /// </summary>
    abstract class ProductInfo
    {
		public const string Company		= "Calbevia Systems A/S";
		public const string VendorId	= "84594050-3C80-465c-A3AB-7C337CE4FD23";
		public const string Product		= "Calbevia MeltaLio Corporate";
		public const string ProductLine = "83A8680E-30B1-46d7-8FD2-CB3D0BF7DB9E";
		public const string SubProduct	= "";
		public const string Copyright	= "© 2010 Calbevia Systems. All rights reserved";
		public const string Trademark	= "";
		public const string Major		= "5";
		public const string Minor		= "0";
		public const string Build		= "560";
		public const string BuildDate	= "20-09-2012 11:07:42";
		public const string Revision	= "2";
		public const string ProductVersion = "5.0.560.2";
		public const string CommunicationVersion = "5.0.2";
        
		public static string GetVersionDisplayString()
        {
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(ProductVersion, @"(?<Major>\d*)\.(?<Minor>\d*)\.(?<Server>[a-z]*)(?<Build>\d*)\.(?<Revision>\d*)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return ProductVersion;
            }
            System.Version ver = new System.Version(System.Convert.ToInt32(match.Groups["Major"].Value, System.Globalization.CultureInfo.InvariantCulture),
                System.Convert.ToInt32(match.Groups["Minor"].Value, System.Globalization.CultureInfo.InvariantCulture),
                System.Convert.ToInt32(match.Groups["Build"].Value, System.Globalization.CultureInfo.InvariantCulture),
                System.Convert.ToInt32(match.Groups["Revision"].Value, System.Globalization.CultureInfo.InvariantCulture));

            return CreateVersionDisplayValue(ver);
        }

        static string CreateVersionDisplayValue(System.Version ver)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}.{1}{2}", ver.Major, ver.Minor, GetRevisionLetter(ver.Revision));
        }

        public static string GetRevisionLetter()
        {
            return GetRevisionLetter(System.Convert.ToInt32(Revision, System.Globalization.CultureInfo.InvariantCulture));
        }

        static string GetRevisionLetter(int revision)
        {
			if (revision >= 0 && revision <= 25)
				return System.Convert.ToChar(revision + 96).ToString(); 

			return string.Format(System.Globalization.CultureInfo.InvariantCulture, " (Rev {0})", revision);
        }
    }

    /// <summary>
    /// Summary description for AssemblyInfo.
    /// </summary>
    abstract class AssemblyInfo
    {
		public const string MajorVersion	= "1";
		public const string MinorVersion	= "0"; 
		public const string BuildNumber		= "0";
		public const string Revision		= "0";
		public const string Version			= "1.0.0.0";
		public const string FileVersion		= MajorVersion + "." + MinorVersion + "." + BuildNumber + "." + Revision;
		public const string Description		= "Data Collector Server";
		public const string Comments		= "";
		public const string Configuration	= "Release";
		public const string FullDescription = Description + Comments;

    }
}
