/*
 * Transmission actions numbered 0 to 7, with reschedule and reset each in Q and S forms.
 */
namespace FENNOLIN.BP {

    internal enum XmitAction {
        Pause,
        Resume,
        Cancel,
        Purge,
        RescheduleQ,
        RescheduleS,
        ResetQ,
        ResetS
    }
}
