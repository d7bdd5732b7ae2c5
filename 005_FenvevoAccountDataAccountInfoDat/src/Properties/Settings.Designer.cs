namespace Fenvevo.Account.Data.AccountInfoData.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [global::System.Configuration.DefaultSettingValueAttribute("data source=localhost;initial catalog=D:\\Projects\\Windows\\TorvoDex\\main\\Build" +
            "\\template\\fenvevo.gdb;user id=sysdba;password=<password>")]
        public string D__Projects_Windows_TorvoDex_main_Build_template_fenvevo_gdbConnectionString {
            get {
                return ((string)(this["D__Projects_Windows_TorvoDex_main_Build_template_fenvevo_gdbConnectionString"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.ConnectionString)]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [global::System.Configuration.DefaultSettingValueAttribute("data source=localhost;initial catalog=D:\\Projects\\Windows\\TorvoDex\\main\\Build" +
            "\\template\\fenvevo.gdb;password=<password>;user id=sysdba")]
        public string D__Projects_Windows_TorvoDex_main_Build_template_fenvevo_gdbConnectionString1 {
            get {
                return ((string)(this["D__Projects_Windows_TorvoDex_main_Build_template_fenvevo_gdbConnectionString1"]));
            }
        }
    }
}
