using System;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Global build in browse goto action
    /// </summary>
    public class BrowseGotoAction : ActionBase, ICustomAction, IPluginExporter
    {
        /// <summary>
        /// Unique id, remember to change the id if you copy this action :)
        /// </summary>
        public override Guid Id
        {
            // The Guid identifies this action wherever it is stored or bound, so a copied action
            // needs a new one.
            get { return new Guid("DE534F59-68E4-4970-A1F7-4C556855C565"); }
        }

        /// <summary>
        /// The action is always licensed
        /// </summary>
        public override bool PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        /// The group this action belongs to. IActionGroup objects can be found in ActionGroupManager
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.BrowseGroup; }
        }

        /// <summary>
        /// The workspace method info of this action.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            // The string must match the public instance method name, or GetMethod returns null and
            // the action has nothing to call.
            get { return GetType().GetMethod("Goto", BindingFlags.Instance | BindingFlags.Public); }
        }

        /// <summary>
        /// Action can be triggered from script
        /// </summary>
        public override bool ApiVisible => true;

        /// <summary>
        /// Goto specific time in browse mode
        /// </summary>
        /// <param name="dateTime">time of browse destination</param>
        public void Goto(object dateTime)
        {
            // The instance entry point does nothing until the action is ready and ignores a null
            // time instead of throwing.
            if (!IsReady)
                return;

            if (dateTime == null)
                return;

            Goto(SelectedWorkroom, dateTime);
        }

        /// <summary>
        /// Goto specific time in browse mode
        /// </summary>
        /// <param name="workroom">The workroom, where the action should be executed</param>
        /// <param name="dateTime">time of browse destination</param>
        public static void Goto([NotNull] IWorkroom workroom, [NotNull] object dateTime)
        {
            workroom.NullCheck(nameof(workroom));
            dateTime.NullCheck(nameof(dateTime));

            // DateTime, string and COM date objects are accepted; any other type is ignored.
            if (dateTime is DateTime)
            {
                workroom.BrowseController.SetBrowseTime((DateTime) dateTime, true, true);
            }
            else if (dateTime is string)
            {
                // The string is parsed with the current culture, so a text like "03/04" reads
                // differently on different machines, and a bad string throws.
                workroom.BrowseController.SetBrowseTime(DateTime.Parse((string) dateTime, System.Globalization.CultureInfo.CurrentCulture), true, true);
            }
            else if (dateTime.GetType().IsCOMObject)
            {
                // COM date object, get its date value (in local time)
                try
                {
                    // A COM date is read through its getVarDate member, and the result is marked
                    // as local time.
                    var ticks = dateTime.GetType().InvokeMember("getVarDate", BindingFlags.InvokeMethod, null, dateTime, new object[] {}, System.Globalization.CultureInfo.CurrentCulture);
                    var dt = new DateTime(((DateTime) ticks).Ticks, DateTimeKind.Local);
                    // Any failure while reading the COM date is swallowed, so the browse time
                    // stays where it was.
                    workroom.BrowseController.SetBrowseTime(dt, true, true);
                }
                catch {}
            }
        }

        /// <summary>
        /// This action will be included in the export
        /// </summary>
        public bool IncludeInExport => true;
    }
}
