using System.Configuration;
using FENNOLIN.DL.IF;

namespace FENNOLIN.DL.DC
{
    /// <summary>
    /// Describes one database connection: provider, connection string and command timeout.
    /// new DbConnectionString(true) takes them from the program's settings (DbConnectionSetting).
    /// </summary>
    public class DbConnectionString
    {
        public DbConnectionString(bool fromSettings)
        {
            ProviderType = DataProvider.SQLSERVER;
            CommandTimeOut = 30;
            if (!fromSettings) return;
            ProviderType = DbConnectionSetting.Setting.Provider;
            ConnectionString = DbConnectionSetting.Setting.ConnectionString;
            CommandTimeOut = DbConnectionSetting.Setting.CommandTimeout;
        }

        public DataProvider ProviderType { get; set; }

        public string ConnectionString { get; set; } = string.Empty;

        public int CommandTimeOut { get; set; }
    }

    /// <summary>
    /// The program's database settings: the connection string named "FENNOLIN" and the
    /// appSettings key "db:CommandTimeOut" (seconds, default 30). Read once.
    /// </summary>
    public class DbConnectionSetting
    {
        public const string SettingName = "FENNOLIN";

        private static DbConnectionSetting _Setting;

        public static DbConnectionSetting Setting
        {
            get { return _Setting ?? (_Setting = new DbConnectionSetting()); }
        }

        private DbConnectionSetting()
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[SettingName];
            ConnectionString = setting == null ? string.Empty : setting.ConnectionString;
            int timeout;
            CommandTimeout = int.TryParse(ConfigurationManager.AppSettings["db:CommandTimeOut"], out timeout) ? timeout : 30;
        }

        public DataProvider Provider { get; private set; } = DataProvider.SQLSERVER;

        public string ConnectionString { get; private set; }

        public int CommandTimeout { get; private set; }
    }
}
