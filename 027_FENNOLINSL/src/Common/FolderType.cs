/*
 * Folder codes start at 1000, and 1010 is unused. The lowercase member names give lowercase text
 * from ToString.
 */
namespace FENNOLIN.SL.Common
{
    public enum FolderType
    {
        search = 1000,
        inbox = 1001,
        outbox = 1002,
        sent = 1003,
        failed = 1004,
        cancelled = 1005,
        hold = 1006,
        trash = 1007,
        unrouted = 1008,
        approval = 1011,
        spam = 1012,
        PersonalFolder = 1009,
    }
}
