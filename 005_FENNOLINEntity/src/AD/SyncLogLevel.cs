/*
 * Ranks sync log entries. Values start at 1, so 0 names no level.
 */
namespace FENNOLIN.Entity.AD
{
    public enum SyncLogLevel
    {
        Info  = 1,
        Error = 2,
        Debug = 3,
        All   = 4
    }
}
