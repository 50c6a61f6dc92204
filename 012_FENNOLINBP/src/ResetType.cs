/*
 * Reset or reschedule, each in a normal or forced form, numbered 1 to 4.
 */
namespace FENNOLIN.BP
{
    internal enum ResetType {
        NormalReset = 1,
        NormalReschedule = 2,
        ForceReset = 3,
        ForceReschedule = 4
    }
}
