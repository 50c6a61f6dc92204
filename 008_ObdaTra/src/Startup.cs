using System.Configuration;
using Microsoft.Owin.Security.DataProtection;
using Owin;

namespace ObdaTra
{
    /// <summary>
    /// The sign-in start-up: the token settings (issuer, audience, key) and the data protection
    /// that the installers' token providers and user manager take. Global.asax runs it at start.
    /// </summary>
    public partial class Startup
    {
        public static IDataProtectionProvider DataProtectionProvider { get; private set; }

        public static string Issuer { get; private set; }

        public static string AudienceId { get; private set; }

        public static string SymmetricKey { get; private set; }

        public void Configuration(IAppBuilder app)
        {
            Issuer = ConfigurationManager.AppSettings["ServerHostUrl"];
            AudienceId = ConfigurationManager.AppSettings["ServerAudienceId"];
            SymmetricKey = ConfigurationManager.AppSettings["ServerAudienceSecret"];
            DataProtectionProvider = app.GetDataProtectionProvider();
            CookieFormat = new Microsoft.Owin.Security.DataHandler.TicketDataFormat(DataProtectionProvider.Create("CookieAuthentication"));
        }
    }
}
