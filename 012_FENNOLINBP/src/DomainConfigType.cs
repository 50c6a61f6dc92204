namespace FENNOLIN.BP {

    /// <summary>
    /// Implicit values from 0, so ServerSetting is the default. Appending keeps existing numbers;
    /// inserting does not.
    /// </summary>
    public enum DomainConfigType {
        ServerSetting,
        DomainPermission,
        DomainSetting,
        UserPermission,
        FaxSetting,
        SMTPRelay,
        DomainCustomRule,
        // The service layer's (027) names, each for the group that holds the settings it reads.
        Tx = DomainPermission,
        OpenDomain = DomainPermission,
        Rx = DomainSetting,
        LoggedInAccount = DomainSetting,
        Relate = DomainSetting,
        Login = DomainSetting,
        Limit = DomainSetting,
        Preferences1 = DomainSetting,
        CARY_OUT = DomainSetting,
        Configuration = DomainSetting,
        User = UserPermission,
        Domain = FaxSetting,
        RawDial = DomainCustomRule,
        EMAIL = SMTPRelay,
        Domain_Email = SMTPRelay,
        SmtRelaySetting = SMTPRelay
    }
}
