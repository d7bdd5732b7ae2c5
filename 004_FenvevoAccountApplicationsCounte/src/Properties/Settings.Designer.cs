namespace Fenvevo.Account.Applications.CounterReport.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Configuration.DefaultSettingValueAttribute("initial catalog=\"C:\\Documents and Settings\\john.doe.EXAMPLEDOM\\Desktop\\WC-" +
            "2\\fenvevo.gdb\";data source=localhost;user id=sysdba;password=YOUR_PASSWORD")]
        public string C__Documents_and_Settings_john_doe_EXAMPLEDOM_Desktop_WC_2_fenvevo_gdbConnectionString {
            get {
                return ((string)(this["C__Documents_and_Settings_john_doe_EXAMPLEDOM_Desktop_WC_2_fenvevo_gdbCon" +
                        "nectionString"]));
            }
        }
    }
}
