/*
 * Shows the move-hardware wizard as a modal WPF window and reports whether it closed with a true
 * result. The two owner overloads turn a WinForms or WPF owner into a window handle, with a null
 * owner giving IntPtr.Zero. The handle overload sets the WPF owner only when the handle isn't
 * zero, so the wizard still opens without an owner.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Interop;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.WpfControls.Wizards.MoveHardware;
using System.Windows;
using VideoOS.Common.Controls;


namespace VideoOS.Administration.AddIn.RecorderAddIn.MoveHardware
{
    internal class WizardHelper
    {
        internal static bool RunWizard(System.Windows.Forms.IWin32Window owner, IMoveHandler handler, IEnumerable<ObjectDetails> fixedSelection)
        {
            return RunWizard(owner == null ? IntPtr.Zero : owner.Handle, handler, fixedSelection);
        }

        internal static bool RunWizard(System.Windows.Interop.IWin32Window owner, IMoveHandler handler, IEnumerable<ObjectDetails> fixedSelection)
        {
            return RunWizard(owner == null ? IntPtr.Zero : owner.Handle, handler, fixedSelection);
        }

        internal static bool RunWizard(IntPtr handle, IMoveHandler handler, IEnumerable<ObjectDetails> fixedSelection)
        {
            if (handler == null) throw new ArgumentNullException("handler");

            WizardWindow moveHardware = new WizardWindow(handler, fixedSelection, CorporateHelp.Instance);
            if (handle != IntPtr.Zero)
            {
                WindowInteropHelper helper = new WindowInteropHelper(moveHardware);
                helper.Owner = handle;
            }
            // A dialog result of false or null both come back as false.
            return moveHardware.ShowDialogWithHelpSuppressed() == true;
        }
    }
}
