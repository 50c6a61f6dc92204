using FENNOLIN.BP.IF;

namespace FENNOLIN.BP
{
    /// <summary>
    /// Holds the shared SMTP OAuth context used by the SMTP gateway
    /// </summary>
    public class SmtpOAuthResolver
    {
        /// <summary>
        /// Static, so one context is shared by every caller in the process; Instance is null until
        /// Init runs.
        /// </summary>
        private static ISmtpOAuthContext _context;

        private SmtpOAuthResolver() { }

        public static void Init(ISmtpOAuthContext smtpOAuthContext)
        {
            _context = smtpOAuthContext;
        }

        public static ISmtpOAuthContext Instance
        {
            get { return _context; }
        }
    }
}
