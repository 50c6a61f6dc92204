using System.Configuration;

namespace FENNOLIN.MigrationTool.Properties
{
    /// <summary>
    /// The migration defaults, read from the userSettings section of the program's config file and
    /// changed in "Change Default Settings".
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>Migrate users.</summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ExecuteUser
        {
            get { return (bool)this[nameof(ExecuteUser)]; }
            set { this[nameof(ExecuteUser)] = value; }
        }

        /// <summary>Keep the users' passwords; otherwise NewPassword is given to every migrated user.</summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool RetainPassword
        {
            get { return (bool)this[nameof(RetainPassword)]; }
            set { this[nameof(RetainPassword)] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string NewPassword
        {
            get { return (string)this[nameof(NewPassword)]; }
            set { this[nameof(NewPassword)] = value; }
        }

        /// <summary>Migrate the tracking configs and dictionaries.</summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool IncludeTrackConfig
        {
            get { return (bool)this[nameof(IncludeTrackConfig)]; }
            set { this[nameof(IncludeTrackConfig)] = value; }
        }
    }
}
