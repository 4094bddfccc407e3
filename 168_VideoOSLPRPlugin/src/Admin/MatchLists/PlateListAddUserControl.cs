using System.ComponentModel;
using System.Windows.Forms;

namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    /// <summary>
    /// User control for showing content used to add a new License Plate List.
    /// </summary>
    public partial class PlateListAddUserControl : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlateListAddUserControl"/> class.
        /// </summary>
        /// <param name="initialName">The initial name.</param>
        public PlateListAddUserControl(string initialName)
        {
            // The designer must create textBoxName before ItemName can be assigned.
            InitializeComponent();
            ItemName = initialName;
        }

        /// <summary>
        /// Gets the item name.
        /// </summary>
        /// <value>The item name.</value>
        [Browsable(false)]
        public string ItemName
        {
            get
            {
                // The name is read straight from the text box, so it reflects whatever the user
                // has typed, untrimmed.
                return textBoxName.Text;
            }

            set
            {
                textBoxName.Text = value;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.UserControl"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null when the designer added container-managed components.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
