/*
 * A Smart Client view item manager for the Transact workspace. It creates the view item's control
 * and hands it the source manager, query client and audit logger it was given. It also keeps one
 * persisted setting, the font size, as the view item property "_fontSize". The value is read back
 * in PropertiesLoaded and saved whenever the FontSize property changes.
 */
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Transact.Services.Client;
using VideoOS.Transact.ClientPlugin.ReceiptControl;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.AuditLog;

namespace VideoOS.Transact.ClientPlugin.WorkspaceViewItem
{
    public class TransactWorkspaceViewItemManager : ViewItemManager
    {
        private const string _selectedSourceKey = "ViewItemSelectedSource";

        private readonly TransactSourceItemManager _itemManager;
        private readonly ITransactQueryClient _queryClient;
        private readonly IAuditLogger _auditLogger;
        private FontSize _fontSize;

        public TransactWorkspaceViewItemManager(TransactSourceItemManager itemManager, ITransactQueryClient queryClient, IAuditLogger auditLogger)
            : base("TransactWorkspaceViewItemManager")
        {
            _itemManager = itemManager;
            _queryClient = queryClient;
            _auditLogger = auditLogger;
        }

        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            return new TransactWorkspaceViewItemUserControl(this, _itemManager, _queryClient, _auditLogger);
        }

        public override PropertiesUserControl GeneratePropertiesUserControl()
        {
            return base.GeneratePropertiesUserControl();
        }

        public override void PropertiesLoaded()
        {
            // A missing or unparsable stored value falls back to Small. Enum.TryParse also accepts
            // plain numbers, which is how the setter stores the value.
            if (!System.Enum.TryParse(GetProperty("_fontSize"), out _fontSize))
            {
                _fontSize = FontSize.Small;
            }
        }

        public FontSize FontSize
        {
            get { return _fontSize; }
            set
            {
                // Properties are written and saved only when the value actually changes, so
                // setting the same size again does no I/O.
                if (_fontSize != value)
                {
                    _fontSize = value;
                    // The "d" format stores the enum's numeric value, for example "1" rather than
                    // the member's name.
                    SetProperty("_fontSize", _fontSize.ToString("d"));
                    SaveProperties();
                }
            }
        }
    }
}
