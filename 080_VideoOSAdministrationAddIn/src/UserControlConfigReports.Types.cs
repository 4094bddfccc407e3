/*
 * Declares nested types for the configuration reports control: string constants naming menu
 * actions, and an enum listing the report sections.
 */
using System;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Media;
using VideoOS.Administration.AddIn.ConfigReports;
using static VideoOS.Administration.Client.StaticApp;
using VideoOS.Common.Controls.Reporting;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.VmoClient;
using VideoOS.Vms.Utilities;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.AddIn
{
    public partial class UserControlConfigReports : FrameworkUserControl
    {
        #region Types
        
        /// <summary>
        /// String keys for the menu actions that expand or collapse a tree; code that matches menu
        /// items should use these constants rather than literal text.
        /// </summary>
        private static class MenuItem
        {
            internal const string ACTION = "Action";
            internal const string ExpandTree = "ActionExpandTree";
            internal const string CollapseTree = "ActionColapseTree";
        }

        /// <summary>
        /// Only FrontPage has an explicit value, and each later member is one more than the one
        /// before it, so License is 1 and HardwareCredential is 30. Inserting or removing a member
        /// changes the value of every member after it.
        /// </summary>
        private enum ReportType
        {
            FrontPage = 0,

            License,
            Sites,
            AxisOneClick,
            Recorders,
            Hardware,
            Devices,
            Failover,
            CamGrp,
            MicGrp,
            SpkGrp,
            MetaGrp,
            InpGrp,
            OutGrp,
            SmartWall,
            ViewGrp,
            SCProfiles,
            MCProfiles,
            Matrix,
            Rules,
            TimeProfiles,
            Notifications,
            CustomEvents,
            Roles,
            Options,
            RegSevices,
            BasicUser,
            BasicInfo,
            SystemMonitorThresholds,
            SystemMonitor,
            HardwareCredential
        }
        #endregion
    }
}
