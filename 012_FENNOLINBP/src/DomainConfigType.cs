/*
 * Domain configuration groups, numbered 0 to 6 in declaration order.
 */
namespace FENNOLIN.BP {

    public enum DomainConfigType {
        ServerSetting,
        DomainPermission,
        DomainSetting,
        UserPermission,
        FaxSetting,
        SMTPRelay,
        DomainCustomRule
    }
}
