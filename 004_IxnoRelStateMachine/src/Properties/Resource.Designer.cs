namespace IxnoRel.StateMachine.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IxnoRel.StateMachine.Properties.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        
        internal static string GalretiaBusinessLogic_ScannerConnectionLost {
            get {
                return ResourceManager.GetString("GalretiaBusinessLogic_ScannerConnectionLost", resourceCulture);
            }
        }
        
        internal static string GalretiaBusinessLogic_ToMuchData {
            get {
                return ResourceManager.GetString("GalretiaBusinessLogic_ToMuchData", resourceCulture);
            }
        }
        
        internal static string GalretiaBusinessLogic_UnableToCreateFolder {
            get {
                return ResourceManager.GetString("GalretiaBusinessLogic_UnableToCreateFolder", resourceCulture);
            }
        }
        
        internal static string GalretiaBusinessLogic_ZeroDimension {
            get {
                return ResourceManager.GetString("GalretiaBusinessLogic_ZeroDimension", resourceCulture);
            }
        }
        
        internal static string GalretiaPrinterSpecs_Device {
            get {
                return ResourceManager.GetString("GalretiaPrinterSpecs_Device", resourceCulture);
            }
        }
        
        internal static string GalretiaPrinterSpecs_Template {
            get {
                return ResourceManager.GetString("GalretiaPrinterSpecs_Template", resourceCulture);
            }
        }
        
        internal static string ErrorGeneric {
            get {
                return ResourceManager.GetString("ErrorGeneric", resourceCulture);
            }
        }
        
        internal static string ErrorReadingSetttingsFile {
            get {
                return ResourceManager.GetString("ErrorReadingSetttingsFile", resourceCulture);
            }
        }
        
        internal static string ScannerAdjusting {
            get {
                return ResourceManager.GetString("ScannerAdjusting", resourceCulture);
            }
        }
        
        internal static string ScannerAlreadyScanning {
            get {
                return ResourceManager.GetString("ScannerAlreadyScanning", resourceCulture);
            }
        }
        
        internal static string ScannerCalibrating {
            get {
                return ResourceManager.GetString("ScannerCalibrating", resourceCulture);
            }
        }
        
        internal static string ScannerError {
            get {
                return ResourceManager.GetString("ScannerError", resourceCulture);
            }
        }
        
        internal static string ScannerInitializing {
            get {
                return ResourceManager.GetString("ScannerInitializing", resourceCulture);
            }
        }
        
        internal static string ScannerProgramming {
            get {
                return ResourceManager.GetString("ScannerProgramming", resourceCulture);
            }
        }
        
        internal static string ScannerSelfTestMode {
            get {
                return ResourceManager.GetString("ScannerSelfTestMode", resourceCulture);
            }
        }
        
        internal static string ScannerSleep {
            get {
                return ResourceManager.GetString("ScannerSleep", resourceCulture);
            }
        }
        
        internal static string ScannerTestMode {
            get {
                return ResourceManager.GetString("ScannerTestMode", resourceCulture);
            }
        }
        
        internal static string ScannerWarmingUp {
            get {
                return ResourceManager.GetString("ScannerWarmingUp", resourceCulture);
            }
        }
        
        internal static string unknownErrorMsg {
            get {
                return ResourceManager.GetString("unknownErrorMsg", resourceCulture);
            }
        }
        
        internal static string FinalScanning_SendEmailFailed_Caption {
            get {
                return ResourceManager.GetString("FinalScanning_SendEmailFailed_Caption", resourceCulture);
            }
        }
        
        internal static string FinalScanning_SendEmailFailed_Message {
            get {
                return ResourceManager.GetString("FinalScanning_SendEmailFailed_Message", resourceCulture);
            }
        }
        
        internal static string FinalScanning_TextInstallMAPIQuestion {
            get {
                return ResourceManager.GetString("FinalScanning_TextInstallMAPIQuestion", resourceCulture);
            }
        }
    }
}
