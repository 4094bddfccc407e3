/*
 * Builds a plain-text report of an exception and the machine it ran on. The exception chain comes
 * first, innermost exception first, with each level listing type, message, source, target site and
 * stack trace. It is followed by a block of "label, tab, value" lines covering time, machine,
 * processor count, OS, bitness, IP and host, and user. A failed host lookup is replaced by a fixed
 * text instead of stopping the report.
 */
using System;
using System.Net;
using System.Security.Principal;
using System.Text;
using VideoOS.UI.Common.WPF.Resources;

namespace VideoOS.UI.Common.WPF.Utils.MessageBox
{
    internal static class ExceptionUtils
    {
        /// <summary>
        /// The chain text already ends each line with a newline, so the extra newline leaves a
        /// blank line before the system block; a null exception throws at the first property
        /// access.
        /// </summary>
        public static string ExceptionToDetailsText(Exception exception)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(ExceptionToString(exception));
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(BuildSystemInfo());
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Recurses into InnerException first. If A wraps B and B wraps C, the output is C and then
        /// B, each labelled inner, followed by A labelled outer.
        /// </summary>
        private static string ExceptionToString(Exception e, bool isInnerException = false)
        {
            var stringBuilder = new StringBuilder();

            if (e.InnerException != null)
            {
                // This is an Exception ""chain"" - The log text is ordered from the innermost exception to to outer
                stringBuilder.Append(ExceptionToString(e.InnerException, true));
                stringBuilder.Append(Environment.NewLine);
            }

            if (isInnerException)
                stringBuilder.Append(Strings.MessageBoxInnerException);
            else
                stringBuilder.Append(Strings.MessageBoxOuterException);
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxExceptionType);
            stringBuilder.Append(e.GetType().FullName);
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxExceptionMessage);
            stringBuilder.Append(e.Message);
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxExceptionSource);
            // When Source is null the message is repeated in its place, and the same fallback
            // applies to a null TargetSite.
            stringBuilder.Append(e.Source == null ? e.Message : e.Source);
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxExceptionTargetSite);
            stringBuilder.Append(e.TargetSite == null ? e.Message : e.TargetSite.Name);
            stringBuilder.Append(Environment.NewLine);

            // StackTrace is null for an exception that was never thrown, so the trace is then left
            // out.
            if (e.StackTrace != null)
            {
                var stackTrace = e.StackTrace.ToString();
                stringBuilder.Append(stackTrace);
                stringBuilder.Append(Environment.NewLine);
            }

            return stringBuilder.ToString();
        }

        private static string BuildSystemInfo()
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.Append(Strings.MessageBoxSystemInfo);
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxDateTime);
            stringBuilder.Append("\t");
            // Local time, formatted by the current culture.
            stringBuilder.Append(DateTime.Now);
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxMachineName);
            stringBuilder.Append("\t");
            stringBuilder.Append(Environment.MachineName);
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxProcessorCount);
            stringBuilder.Append("\t");
            stringBuilder.Append(Environment.ProcessorCount);
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxOSVersion);
            stringBuilder.Append("\t");
            stringBuilder.Append(Environment.OSVersion.ToString());
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxIs64BitOperativSystem);
            stringBuilder.Append("\t");
            stringBuilder.Append(Environment.Is64BitOperatingSystem);
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxIs64BitProcess);
            stringBuilder.Append("\t");
            stringBuilder.Append(Environment.Is64BitProcess);
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxIPAddress);
            stringBuilder.Append("\t");
            stringBuilder.Append(GetHostInfo());
            stringBuilder.Append(Environment.NewLine);

            stringBuilder.Append(Strings.MessageBoxCurrentUser);
            stringBuilder.Append("\t");
            stringBuilder.Append(GetUserIdentity());
            stringBuilder.Append(Environment.NewLine);

            return stringBuilder.ToString();
        }

        private static string GetHostInfo()
        {
            string ipInfo;
            try
            {
                // Only the first resolved address is reported. Any exception, including an empty
                // address list, yields the "unable to get IP" text.
                ipInfo = Dns.GetHostEntry(Dns.GetHostName()).AddressList[0].ToString();
                var hostName = Dns.GetHostEntry(Dns.GetHostName()).HostName;
                ipInfo += " (" + hostName + ")";
            }
            catch
            {
                ipInfo = Strings.MessageBoxUnableToGetIP;
            }

            return ipInfo;
        }

        private static string GetUserIdentity()
        {
            var name = WindowsIdentity.GetCurrent().Name;
            if (string.IsNullOrEmpty(name))
            {
                name = Environment.UserDomainName + "\\" + Environment.UserName;
            }
            return name;
        }

    }
}
