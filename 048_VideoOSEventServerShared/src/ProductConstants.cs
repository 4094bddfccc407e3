namespace VideoOS.EventServer.Shared
{
	/// <summary>
	/// Holder of product constants. 
	/// Can be expanded at will to store other and more constants or variables
	/// but must always only contain fixed key-value pairs that are the same for all products.
	/// </summary>
	internal static class ProductConstants
	{
        internal const string Company = @"";
        internal const string Product = @"VideoOS";
        internal const string Trademark = @"";
        internal const string Copyright = @"Copyright © Contoso Ltd. All rights reserved";
        internal const string Description = @"Internal component";
        internal const string Comments = @"";

        internal static string InstallRegistryLocation
        {
            // Read on every access and returned as a literal, so changing it moves where install
            // settings are looked up.
            get { return @"SOFTWARE\Calbevia\MeltaLio Event Server"; }
        }
        
        /// <summary>
        /// This returns the literal text as written; any caller depending on this key is tied to
        /// that exact string.
        /// </summary>
        internal static string EncryptionKey
        {
            get { return @"<encryption-key>"; }
        }

        internal static string ConnectionStringKey
        {
            get { return @"ConnectionString"; }
        }

        internal static string CentralAPIPrefix
        {
            get { return @"calbevia"; }
        }

        internal static string ConfigFileName
        {
            get { return @"XPconfig"; }
        }

        /// <summary>
        /// The two base system names are compared as plain strings, so their case and spelling must
        /// stay as they are.
        /// </summary>
        internal static string BaseSystemCorporate
        {
            get { return @"Corporate"; }
        }

        internal static string BaseSystemEnterprise
        {
            get { return @"Enterprise"; }
        }
    }
}
