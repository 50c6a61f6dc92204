using System;
using System.Configuration;
using System.ServiceProcess;
using GARTEVIO.ServiceAgent;
using GARTEVIO.ServiceAgent.Model;
using log4net;

namespace SMTPGateway
{
    /// <summary>
    /// The SMTP gateway service. The first commit holds only its route table, settings and SPF
    /// validator, not its mail handling: starting signs the agent in to the internal API with the
    /// client credentials of the settings (api:client_id, api:client_secret) and reports the outcome.
    /// </summary>
    public class SMTPGatewayAgent : ServiceBase
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SMTPGatewayAgent));

        public SMTPGatewayAgent()
        {
            this.ServiceName = "FENNOLIN.SMTPGateway";
        }

        internal void OnStartConsole(string[] args)
        {
            this.OnStart(args);
        }

        protected override void OnStart(string[] args)
        {
            var credential = new AuthClientCredentialModel
            {
                ClientId = ConfigurationManager.AppSettings.Get("api:client_id"),
                ClientSecret = ConfigurationManager.AppSettings.Get("api:client_secret")
            };
            var session = AuthenticationFactory.Instance.CreateSession(credential).Result;
            Console.WriteLine("SMTP gateway started. Authentication: {0} {1}", session.Status, session.Message);
            log.InfoFormat("Authentication: {0} {1}", session.Status, session.Message);
        }
    }
}
