namespace FENNOLIN.Entity.AppCodes
{
    /// <summary>
    /// Features a site switches on or off in its appcode.json. Each switch is on unless the file
    /// turns it off.
    /// </summary>
    public class AppCode
    {
        public UserAppCode User { get; set; }
        public AdminAppCode Admin { get; set; }
        public MessageAppCode Message { get; set; }
    }

    public class UserAppCode
    {
        public bool ShowSettingPanel { get; set; } = true;
        public bool TwoFA { get; set; } = true;
        public bool PasswordReset { get; set; } = true;
    }

    public class AdminAppCode { }

    public class MessageAppCode
    {
        public bool ActionRead { get; set; } = true;
        public bool ActionUnRead { get; set; } = true;
    }
}
