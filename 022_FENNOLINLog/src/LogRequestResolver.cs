namespace FENNOLIN.Log
{
    public class LogRequestResolver
    {
        /// <summary>
        /// One static slot shared by every caller; it stays null until Init runs, so Instance
        /// returns null before then.
        /// </summary>
        private static ILogRequestContext _context;

        private LogRequestResolver()
        {
        }

        /// <summary>
        /// Each call replaces the stored context, so every later read of Instance sees the one
        /// passed last.
        /// </summary>
        public static void Init(ILogRequestContext context)
        {
            _context = context;
        }

        public static ILogRequestContext Instance
        {
            get
            {
                return _context;
            }
        }
    }

    public interface ILogRequestContext
    {
        string Username
        {
            get;
        }

        string RequestIp
        {
            get;
        }
    }
}
