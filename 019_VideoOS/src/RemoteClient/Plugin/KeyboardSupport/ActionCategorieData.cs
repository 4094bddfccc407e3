/*
 * Pairs one action group with the list of actions in it; CategoryName is read from
 * Category.FullDisplayName each time it is accessed, so it follows whatever Category currently
 * holds.
 */
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.KeyboardSupport
{
    public class ActionCategorieData : ViewModelBase
    {
        public ActionCategorieData(IActionGroup category, List<IAction> commands)
        {
            Category = category;
            Commands = commands;
        }
        public IActionGroup Category { get; set; }
        public List<IAction> Commands { get; set; }

        public string CategoryName => Category.FullDisplayName;
    }
}
