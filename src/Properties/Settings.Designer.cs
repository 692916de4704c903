namespace prepDATA20.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string balanceDeviceID {
            get {
                return ((string)(this["balanceDeviceID"]));
            }
            set {
                this["balanceDeviceID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string balanceFirmwareVersion {
            get {
                return ((string)(this["balanceFirmwareVersion"]));
            }
            set {
                this["balanceFirmwareVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string balanceModel {
            get {
                return ((string)(this["balanceModel"]));
            }
            set {
                this["balanceModel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string balancePortName {
            get {
                return ((string)(this["balancePortName"]));
            }
            set {
                this["balancePortName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string balanceSerialNumber {
            get {
                return ((string)(this["balanceSerialNumber"]));
            }
            set {
                this["balanceSerialNumber"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string openFileDialogPath {
            get {
                return ((string)(this["openFileDialogPath"]));
            }
            set {
                this["openFileDialogPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string prepStationDeviceID {
            get {
                return ((string)(this["prepStationDeviceID"]));
            }
            set {
                this["prepStationDeviceID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string prepStationFirmwareVersion {
            get {
                return ((string)(this["prepStationFirmwareVersion"]));
            }
            set {
                this["prepStationFirmwareVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string prepStationModel {
            get {
                return ((string)(this["prepStationModel"]));
            }
            set {
                this["prepStationModel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string prepStationPortName {
            get {
                return ((string)(this["prepStationPortName"]));
            }
            set {
                this["prepStationPortName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Preferred")]
        public global::MySqlConnector.MySqlSslMode sslMode {
            get {
                return ((global::MySqlConnector.MySqlSslMode)(this["sslMode"]));
            }
            set {
                this["sslMode"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Server=192.168.0.6;Port=3306;Database=ralroto2_db;User ID=<db-user>;Password=<db-password>")]
        public string labelPrintDatabase {
            get {
                return ((string)(this["labelPrintDatabase"]));
            }
        }
    }
}
