using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win.UltraWinDock;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Administration.AddIn.Properties;

namespace VideoOS.Administration.AddIn
{
	public partial class UserControlRuleLog
	{
		private IContainer components;
		private Panel panelBottom;
		private UltraButton btnClear;
		private Panel panelTop;
		private UltraGroupBox ultraGroupBox1;
		private UltraButton btnRefresh;
		private UltraComboEditor cmbSource;
		private UltraComboEditor cmbEventType;
		private UltraComboEditor cmbRuleName;
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaLeft;
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaRight;
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaTop;
		private UnpinnedTabArea _FrameworkUserControlUnpinnedTabAreaBottom;
		private AutoHideControl _FrameworkUserControlAutoHideControl;
		private UltraDockManager DockManager;
		private Panel mainPanel;
		private WindowDockingArea windowDockingArea1;
		private DockableWindow dockableWindow1;
		private UltraGrid LogGrid;
		private UltraToolbarsManager ToolbarsManager;
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _FrameworkUserControl_Toolbars_Dock_Area_Bottom;
		private UltraLabel lblRuleName;
		private UltraLabel lblEventType;
		private UltraLabel lblSource;
		private UltraLabel lblServiceName;
		private UltraComboEditor cmbServiceName;
		private UltraDataSource DataSourceLogRule;
		private UltraButton btnGoto;
		private UltraButton btnNext;
		private UltraButton btnPrevious;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.Button btnTimeSearch;
		private UltraDateTimeEditor LogDateTime;
		private UltraLabel ultraLabel1;
		private System.Windows.Forms.ComboBox cmbLanguage;

		const string COLUMN_TIMESTAMPUTC = "XTimeStampUTC";
		const string COLUMN_TIMESTAMP = "XTimeStamp";
		const string COLUMN_LOGID = "XLogID";
		const string COLUMN_LOGLEVEL = "XLogLevel";
		const string COLUMN_SERVICENAME = "XServiceName";
		const string COLUMN_RULENAME = "XRuleName";
		const string COLUMN_SOURCEID = "XSourceID";
		const string COLUMN_SOURCETYPE = "XSourceType";
		const string COLUMN_SOURCENAME = "XSourceName";
		const string COLUMN_EVENTTYPEID = "XEventTypeID";
		const string COLUMN_EVENTTYPE = "XEventType";
		const string COLUMN_GENERATORID = "XGeneratorID";
		const string COLUMN_GENERATORTYPE = "XGeneratorType";
		const string COLUMN_GENERATORNAME = "XGeneratorName";
		const string COLUMN_DESCRIPTION = "XDescription";
		private VideoOS.Common.Integration.LogQuery _currentLogQuery;
		private VideoOS.Common.Integration.LogQueryResult _currentLogQueryResult;
		private string MAIN_SETTING_NAME;
		private bool AllowSaveColPos;
		private bool SkipUpdateLogDateTime;
		private bool fillingLanguageCombo;
	}
}
