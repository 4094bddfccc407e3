/*
 * Code-behind for a control whose InfoText property reads and writes its text1 element; the
 * storage chain uses it for transition labels.
 */
namespace VideoOS.Administration.WpfControls.MediaStorage
{
    public partial class MediaTransitionUserControl
    {
        public string InfoText 
        {
            get
            {
                return text1.Text;
            }
            set
            {
                text1.Text = value;
            }
        }

        public MediaTransitionUserControl()
        {
            InitializeComponent();
        }
    }
}
