/*
 * Declares purging of items, error logs and action trails, and file deletion with credentials.
 */
using System.Collections;

namespace FENNOLIN.BP.IF.Msg
{
    public interface IPurger
    {
        ArrayList PurgeItems(string id, bool debug);
        bool PurgeErrorLogs();
        bool PurgeActionTrails();
        void DeleteFile(string path, string user, string pwd);
    }
}
