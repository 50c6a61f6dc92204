/*
 * Send kinds are numbered 1 to 6, so the default value 0 names no member.
 */
namespace FENNOLIN.BP {

    internal enum MsgTypes {
        Send = 1,
        Resend = 2,
        Retry = 3,
        RetryNotify = 4,
        RetryXsactNotify = 5,
        ResendNotify = 6
    }
}
