/*
 * Invocation kinds start at 2, and the three unnumbered members follow on as 7, 8 and 9.
 */
namespace FENNOLIN.BP {

    internal enum EvokeType {
        Normal = 2,
        Retry = 3,
        CreateNextXmit = 4,
        Resend = 5,
        RenderFailed = 6,
        RetryNotifyByMsg,
        RetryNotifyByXsact,
        ResendAllNotifyByMsg
    }
}
