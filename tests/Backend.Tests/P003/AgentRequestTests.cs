using System;
using System.Configuration;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Claims;
using FENNOLIN.SL.Providers;
using Microsoft.Owin.Security;
using Xunit;

namespace Backend.Tests.P003
{
    [CollectionDefinition("003 Startup")]
    public class StartupCollection : ICollectionFixture<StartupAuthTests.Server> { }

    // What the agents send, through 003's own Startup and installers, with the token /OAuth/Token issues to the
    // client the dispatch agent's App.config names (a client-credentials ticket carries its ClientId and ClientSecret).
    // No SQL Server here: a handler that goes on to the database ends at the connection error.
    [Collection("003 Startup")]
    public class AgentRequestTests
    {
        readonly int _port;
        public AgentRequestTests(StartupAuthTests.Server server) { _port = server.Host.Port; }

        static KeyValueConfigurationCollection Settings(string program) =>
            ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, program + ".exe.config") }, ConfigurationUserLevel.None).AppSettings.Settings;

        // secret: null signs with the agent's own api:client_secret.
        static string AgentToken(string secret)
        {
            var agent = Settings("FENNOLIN.DispatchAgent");
            var api = Settings("WelsaRix.Internal.Api");
            var identity = new ClaimsIdentity(new[] {
                new Claim(ClaimTypes.Role, "DISPATCH"), new Claim("CustomGrantType", "token"),
                new Claim("ClientId", agent["api:client_id"].Value), new Claim("ClientSecret", secret ?? agent["api:client_secret"].Value),
                new Claim("AuthType", "Bearer") }, "Bearer");
            var ticket = new AuthenticationTicket(identity, new AuthenticationProperties { IssuedUtc = DateTimeOffset.UtcNow, ExpiresUtc = DateTimeOffset.UtcNow.AddHours(1) });
            return new GartevioJwtTokenFormat(api["ServerAudienceId"].Value, api["ServerHostUrl"].Value, api["ServerAudienceSecret"].Value).Protect(ticket);
        }

        string Send(string method, string path, HttpContent content, string secret = null)
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
            {
                var request = new HttpRequestMessage(new HttpMethod(method), $"http://localhost:{_port}{path}") { Content = content };
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AgentToken(secret));
                var response = client.SendAsync(request).Result;
                return (int)response.StatusCode + " " + response.Content.ReadAsStringAsync().Result;
            }
        }

        // The agent's client passes the dispatch guard and the gateway user check is resolved and goes on to the
        // database; the same client signed with another key is refused.
        [Theory]
        [InlineData(null, "500 ")]
        [InlineData("b3RoZXIta2V5LW9mLXRoaXJ0eS10d28tYnl0ZXMtLS0", "401 ")]
        public void AgentsToken_PassesTheDispatchGuard(string secret, string expected)
        {
            var reply = Send("GET", "/api/dispatch/authuser_gateway?Username=u1&Password=p1", null, secret);

            Assert.StartsWith(expected, reply);
            if (secret == null) Assert.Contains("DB Connection Error", reply);
        }

        // Two uploaded files are read from the request and handed to the temporary document store, whose place
        // is looked up in the database.
        [Fact]
        public void UploadOfTwoFiles_GoesToTheTemporaryDocumentStore()
        {
            var form = new MultipartFormDataContent();
            form.Add(new StringContent("first"), "file", "a.txt");
            form.Add(new StringContent("second"), "file", "b.pdf");

            var reply = Send("POST", "/api/dispatch/upload_file", form);

            Assert.StartsWith("500 ", reply);
            Assert.Contains("DB Connection Error", reply);
        }

        // The dispatch agent's sync value goes on to the directory sync (the database); its former value does nothing.
        [Fact]
        public void AgentsSyncValue_ReachesTheSync()
        {
            var syncID = (string)Type.GetType("FENNOLIN.DispatchAgent.Service, FENNOLIN.DispatchAgent")
                .GetField("_syncID", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

            Assert.Contains("DB Connection Error", Send("POST", "/api/dispatch/autosync", new StringContent("{\"Id\":\"" + syncID + "\"}", System.Text.Encoding.UTF8, "application/json")));
            Assert.StartsWith("200 ", Send("POST", "/api/dispatch/autosync", new StringContent("{\"Id\":\"SYNC_ID_PLACEHOLDER\"}", System.Text.Encoding.UTF8, "application/json")));
        }
    }
}
