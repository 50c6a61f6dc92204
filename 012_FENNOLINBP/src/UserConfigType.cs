/*
 * User configuration sections: All is 0, followed by four specific sections numbered 1 to 4.
 */
namespace FENNOLIN.BP {

    public enum UserConfigType {
        All,
        FaxSetting,
        General,
        Permission,
        SendMessage
    }
}
