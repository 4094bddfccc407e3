/*
 * Loads only the markup of the trash control ending the storage chain.
 */
namespace VideoOS.Administration.WpfControls.MediaStorage
{
    public partial class MediaTrashUserControl
    {
        public MediaTrashUserControl()
        {
            InitializeComponent();
        }
    }
}
