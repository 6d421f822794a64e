namespace Calrebex.Media.IPC_VideoPlayer.Properties
{
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserDataPath
        {
            get
            {
                return ((string)(this["UserDataPath"]));
            }
            set
            {
                this["UserDataPath"] = value;
            }
        }
    }
}
