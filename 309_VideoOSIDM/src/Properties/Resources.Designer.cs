#pragma warning disable 1591

namespace VideoOS.IDM.Properties {
    
    
    /// <summary>
    ///   En strongly typed ressourceklasse til bl.a. at slå lokaliserede strenge op.
    /// </summary>
    // Klassen er automatisk genereret af klassen StronglyTypedResourceBuilder
    // via et værktøj som f.eks. ResGen eller Visual Studio.
    // Hvis du vil tilføje eller fjerne et medlem, skal du redigere .ResX-filen
    // og derefter køre ResGen med indtastningen /str for at genskabe denne .cs-fil eller
    // i Visual Studio skal du slette din .resx-fil og medtage den igen.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returnerer den cachelagrede ResourceManager-instans, der bruges af denne klasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VideoOS.IDM.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Tilsidesætter den aktuelle threads CurrentUICulture-egenskab for alle
        ///   ressourceopslag, der bruger denne stærkt indtastede ressourceklasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Download_Complete {
            get {
                return ResourceManager.GetString("Download_Complete", resourceCulture);
            }
        }
        
        internal static string Download_ConnectionLost {
            get {
                return ResourceManager.GetString("Download_ConnectionLost", resourceCulture);
            }
        }

        internal static string Download_Failed {
            get {
                return ResourceManager.GetString("Download_Failed", resourceCulture);
            }
        }
        
        internal static string Download_Header {
            get {
                return ResourceManager.GetString("Download_Header", resourceCulture);
            }
        }
        
        internal static string Download_Preparing {
            get {
                return ResourceManager.GetString("Download_Preparing", resourceCulture);
            }
        }
        
        internal static string Download_PreparingHeadline {
            get {
                return ResourceManager.GetString("Download_PreparingHeadline", resourceCulture);
            }
        }
        
        internal static string Download_Progress {
            get {
                return ResourceManager.GetString("Download_Progress", resourceCulture);
            }
        }
        
        internal static string Download_StartingInstaller {
            get {
                return ResourceManager.GetString("Download_StartingInstaller", resourceCulture);
            }
        }
        
        internal static string DownloadSize_Bytes {
            get {
                return ResourceManager.GetString("DownloadSize_Bytes", resourceCulture);
            }
        }
        
        internal static string DownloadSize_GB {
            get {
                return ResourceManager.GetString("DownloadSize_GB", resourceCulture);
            }
        }
        
        internal static string DownloadSize_KB {
            get {
                return ResourceManager.GetString("DownloadSize_KB", resourceCulture);
            }
        }
        
        internal static string DownloadSize_MB {
            get {
                return ResourceManager.GetString("DownloadSize_MB", resourceCulture);
            }
        }
        
        internal static string IDM_ConfirmCancelCaption {
            get {
                return ResourceManager.GetString("IDM_ConfirmCancelCaption", resourceCulture);
            }
        }
        
        internal static string IDM_ConfirmCancelText {
            get {
                return ResourceManager.GetString("IDM_ConfirmCancelText", resourceCulture);
            }
        }
        
        internal static string IDM_ErrorOccurred {
            get {
                return ResourceManager.GetString("IDM_ErrorOccurred", resourceCulture);
            }
        }
        
        internal static string IDM_ErrorOccurredUnknown {
            get {
                return ResourceManager.GetString("IDM_ErrorOccurredUnknown", resourceCulture);
            }
        }
        
        internal static string IDM_Not_Active {
            get {
                return ResourceManager.GetString("IDM_Not_Active", resourceCulture);
            }
        }
        
        internal static string Log_Closing_IDM {
            get {
                return ResourceManager.GetString("Log_Closing_IDM", resourceCulture);
            }
        }
        
        internal static string Log_Download_Started {
            get {
                return ResourceManager.GetString("Log_Download_Started", resourceCulture);
            }
        }
        
        internal static string Log_Download_Succeeded {
            get {
                return ResourceManager.GetString("Log_Download_Succeeded", resourceCulture);
            }
        }
        
        internal static string Log_Download_TerminatedByUser {
            get {
                return ResourceManager.GetString("Log_Download_TerminatedByUser", resourceCulture);
            }
        }
        
        internal static string Log_Expired {
            get {
                return ResourceManager.GetString("Log_Expired", resourceCulture);
            }
        }
        
        internal static string Log_Failed_To_Download {
            get {
                return ResourceManager.GetString("Log_Failed_To_Download", resourceCulture);
            }
        }
        
        internal static string Log_Failed_To_Download_No_File {
            get {
                return ResourceManager.GetString("Log_Failed_To_Download_No_File", resourceCulture);
            }
        }

        internal static string Log_Failed_To_Get_Languages {
            get {
                return ResourceManager.GetString("Log_Failed_To_Get_Languages", resourceCulture);
            }
        }

        internal static string Log_Failed_To_GetBrandData {
            get {
                return ResourceManager.GetString("Log_Failed_To_GetBrandData", resourceCulture);
            }
        }

        internal static string Log_Failed_To_GetTexts {
            get {
                return ResourceManager.GetString("Log_Failed_To_GetTexts", resourceCulture);
            }
        }

        internal static string Log_Failed_To_Read_Configuration {
            get {
                return ResourceManager.GetString("Log_Failed_To_Read_Configuration", resourceCulture);
            }
        }
        
        internal static string Log_Failed_To_Set_Execution_Path {
            get {
                return ResourceManager.GetString("Log_Failed_To_Set_Execution_Path", resourceCulture);
            }
        }
        
        internal static string Log_Failed_To_Start_Install {
            get {
                return ResourceManager.GetString("Log_Failed_To_Start_Install", resourceCulture);
            }
        }
        
        internal static string Log_Failed_To_UpdateIDMStat {
            get {
                return ResourceManager.GetString("Log_Failed_To_UpdateIDMStat", resourceCulture);
            }
        }
        
        internal static string Log_GraphicsInfoDownloadFailed {
            get {
                return ResourceManager.GetString("Log_GraphicsInfoDownloadFailed", resourceCulture);
            }
        }

        internal static string Log_IDM_Not_Active {
            get {
                return ResourceManager.GetString("Log_IDM_Not_Active", resourceCulture);
            }
        }

        internal static string Log_Installer_Started {
            get {
                return ResourceManager.GetString("Log_Installer_Started", resourceCulture);
            }
        }
        
        internal static string Log_Missing_UIText {
            get {
                return ResourceManager.GetString("Log_Missing_UIText", resourceCulture);
            }
        }

        internal static string Log_Starting_IDM {
            get {
                return ResourceManager.GetString("Log_Starting_IDM", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon calbevialogofordownload_48x48 {
            get {
                object obj = ResourceManager.GetObject("calbevialogofordownload_48x48", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static string ProductName_Default {
            get {
                return ResourceManager.GetString("ProductName_Default", resourceCulture);
            }
        }

        internal static string ServerConnection_Failed {
            get {
                return ResourceManager.GetString("ServerConnection_Failed", resourceCulture);
            }
        }
        
        internal static string ServerConnection_Failed_Caption {
            get {
                return ResourceManager.GetString("ServerConnection_Failed_Caption", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
