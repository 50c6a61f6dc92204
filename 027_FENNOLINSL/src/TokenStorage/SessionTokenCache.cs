/*
 * Holds an HTTP context and user and cache ids, both starting empty, plus one non-recursive
 * reader-writer lock shared by every instance.
 */
using System.Threading;
using System.Web;

namespace FENNOLIN.SL.TokenStorage
{
    public class SessionTokenCache
    {
        private HttpContextBase httpContext;
        private string UserId = string.Empty;
        private string CacheId = string.Empty;
        public SessionTokenCache() { }

        private static ReaderWriterLockSlim SessionLock = new ReaderWriterLockSlim(LockRecursionPolicy.NoRecursion);
    }
}
