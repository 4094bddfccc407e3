/*
 * Holds the product display strings, built by concatenation, and an icon and images loaded once
 * from resources embedded in the executing assembly. Each resource name is the assembly name plus
 * ".resources." plus the file name. Renaming the assembly or moving a file therefore breaks
 * loading. If any resource is missing, the static initialisation of the class fails, and no member
 * of it can then be used.
 */
using System.Drawing;
using System.Reflection;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// Product names and embedded images used by the plugin
    /// </summary>
    public static class VersionConstants
    {
        public static readonly string ProductCoreName = "Transact";
        public static readonly string ProductBaseName = "MeltaLio Transact";
        public static readonly string CompanyName = "Contoso";
        /// <summary>
        /// Static initialisers run in text order, so this line must stay below CompanyName and
        /// ProductBaseName. Moved above them, it would concatenate nulls and produce just a single
        /// space.
        /// </summary>
        public static readonly string ProductName = CompanyName + " " + ProductBaseName;
        public static readonly string PluginViewLayoutDisplayName = ProductBaseName + " + 2";
        public static readonly string PluginViewItemDisplayName = ProductCoreName;

        /// <summary>
        /// The same lookup pattern serves every image below. Only the file name differs.
        /// </summary>
        public static readonly Icon TransactIcon = new Icon(
            Assembly.GetExecutingAssembly().GetManifestResourceStream(
                Assembly.GetExecutingAssembly().GetName().Name + ".resources.transact.ico"));
        public static readonly Image ServerOKImage = Image.FromStream(
            Assembly.GetExecutingAssembly().GetManifestResourceStream(
                Assembly.GetExecutingAssembly().GetName().Name + ".resources.ServerOK.gif"));
        public static readonly Image ServerErrorImage = Image.FromStream(
            Assembly.GetExecutingAssembly().GetManifestResourceStream(
                Assembly.GetExecutingAssembly().GetName().Name + ".resources.ServerError.gif"));
        public static readonly Image ServerWarningImage = Image.FromStream(
            Assembly.GetExecutingAssembly().GetManifestResourceStream(
                Assembly.GetExecutingAssembly().GetName().Name + ".resources.ServerWarning.gif"));
        public static readonly Image ServerUnknownImage = Image.FromStream(
            Assembly.GetExecutingAssembly().GetManifestResourceStream(
                Assembly.GetExecutingAssembly().GetName().Name + ".resources.ServerUnknown.gif"));
        public static readonly Image SourceImage = Image.FromStream(
            Assembly.GetExecutingAssembly().GetManifestResourceStream(
                Assembly.GetExecutingAssembly().GetName().Name + ".resources.Source.gif"));
    }
}
