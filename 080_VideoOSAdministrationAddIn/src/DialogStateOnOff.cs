using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Asks whether an output is activated (On) or deactivated (Off).
    /// </summary>
    public class DialogStateOnOff : DialogChoice<bool>
    {
        public DialogStateOnOff()
        {
            AddOption(true, Pickers.OutputActivated, true);
            AddOption(false, Pickers.OutputDeactivated, true);
        }

        public bool Active
        {
            get { return Selected; }
            set { Selected = value; }
        }
    }
}
