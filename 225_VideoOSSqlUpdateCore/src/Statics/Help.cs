/*
 * Builds the usage text printed for help: general options first, then the VMS, IDP and Incident
 * Manager options, then an example command line.
 */
using System.Text;

namespace VideoOS.SqlUpdate.Core.Statics
{
    public static class Help
    {
        /// <summary>
        /// Tab, then the option left-aligned and padded to 15 characters, a space, then the
        /// description. "-v:&lt;foo&gt;" (8 characters) gets 7 spaces of padding;
        /// "-master-key-encrypted:&lt;foo&gt;" (27 characters) is longer than the width, so it is
        /// not cut and the description simply follows one space later.
        /// </summary>
        private const string ParamFormat = "\t{0,-15} {1}";

        /// <summary>
        /// Builds a new string on every call, with AppendLine adding the platform line break after
        /// each row.
        /// </summary>
        public static string Get()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Usage:");
            sb.AppendLine();

            sb.AppendLine(string.Format(ParamFormat, "-? or -help", "displays help"));
            sb.AppendLine();

            // general optional arguments
            sb.AppendLine(string.Format(ParamFormat, "-path:<foo>", "sql script files location; execution folder is default"));
            sb.AppendLine(string.Format(ParamFormat, "-v:<foo>", "log verbosity: debug, warning, information (default)"));
            sb.AppendLine();

            // vms required/optional arguments
            sb.AppendLine("VMS args:");
            sb.AppendLine();
            sb.AppendLine(string.Format(ParamFormat, "-vms-cs:<foo>", "connection string to VMS database, skip VMS installation if not set"));
            sb.AppendLine(string.Format(ParamFormat, "-del-vms-db", "deletes VideoOS database if exists"));
            sb.AppendLine(string.Format(ParamFormat, "-product:<foo>", "the product type: XPCO (default), XPET, XPLA, XPLL, XPESPlus, XPEXPlus, XPPPlus"));
            sb.AppendLine(string.Format(ParamFormat, "-master-key:<foo>", "master key used in VMS database"));
            sb.AppendLine(string.Format(ParamFormat, "-master-key-encrypted:<foo>", "master key encrypted used in VMS database"));
            sb.AppendLine();

            // idp required/optional arguments
            sb.AppendLine("IDP args:");
            sb.AppendLine();
            sb.AppendLine(string.Format(ParamFormat, "-idp-cs:<foo>", "connection string to IDP database, skip IDP installation if not set"));
            sb.AppendLine(string.Format(ParamFormat, "-del-idp-db", "deletes IDP database if exists"));
            sb.AppendLine();

            // Incident Manager required/optional arguments
            sb.AppendLine("Incident Manager args:");
            sb.AppendLine();
            sb.AppendLine(string.Format(ParamFormat, "-im-cs:<foo>", "connection string to IM database, skip IM installation if not set"));
            sb.AppendLine(string.Format(ParamFormat, "-del-im-db", "deletes IM database if exists"));
            sb.AppendLine();

            sb.AppendLine("Example:");
            sb.AppendLine();
            // The connection string in the example contains no spaces and ends with a semicolon,
            // so it stays a single command-line token.
            sb.AppendLine("VideoOS.SqlUpdate.exe -vms-cs:Server=localhost;Database=Surveillance; -del-vms-db -path:C:\\Path\\To\\Script\\Files");

            return sb.ToString();
        }
    }
}
