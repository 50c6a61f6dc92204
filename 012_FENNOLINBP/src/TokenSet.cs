/*
 * Token groups numbered 0 to 10 by position, ending with CUSTOM_GRP1.
 */
namespace FENNOLIN.BP {

    internal enum TokenSet {
        CONFIG,
        MESSAGE,
        RECIPIENT,
        SENDER,
        SENDER_COMPANY,
        USER,
        UTIL,
        XMIT,
        XSACT,
        XSACT_INTR,
        CUSTOM_GRP1
    }
}
