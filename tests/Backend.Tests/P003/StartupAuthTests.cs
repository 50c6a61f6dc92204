using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Security.Claims;
using FENNOLIN.SL.Providers;
using Microsoft.Owin.Hosting;
using Microsoft.Owin.Security;
using WelsaRix.Internal.Api.Context;
using Xunit;

namespace Backend.Tests.P003
{
    // One server for the P003 classes: a second 003 domain in the process is too slow at its first Web API request.
    [Collection("003 Startup")]
    public class StartupAuthTests
    {
        // Runs the real Startup on a loopback port in a domain that reads the program's own WelsaRix.Internal.Api.exe.config.
        public class Host : MarshalByRefObject
        {
            IDisposable _app;
            int _port;

            public void Start()
            {
                var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
                _port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
                _app = WebApp.Start($"http://localhost:{_port}/", new Startup().Configure);
            }

            public void Stop() => _app.Dispose();

            public int Port => _port;

            // role: null sends no token; otherwise a bearer token made by the program's token format, as /OAuth/Token issues it.
            public string Send(string method, string path, string body, string role)
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) })
                {
                    var request = new HttpRequestMessage(new HttpMethod(method), $"http://localhost:{_port}{path}");
                    if (body != null)
                        request.Content = new StringContent(body, System.Text.Encoding.UTF8, body.StartsWith("{") ? "application/json" : "application/x-www-form-urlencoded");
                    if (role != null)
                        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token(role));
                    var response = client.SendAsync(request).Result;
                    return (int)response.StatusCode + " " + response.Content.ReadAsStringAsync().Result;
                }
            }

            static string Token(string role)
            {
                var settings = ConfigurationManager.AppSettings;
                var identity = new ClaimsIdentity(new[] { new Claim(ClaimTypes.Role, role), new Claim("AuthType", "Bearer") }, "Bearer");
                var ticket = new AuthenticationTicket(identity, new AuthenticationProperties { IssuedUtc = DateTimeOffset.UtcNow, ExpiresUtc = DateTimeOffset.UtcNow.AddHours(1) });
                return new GartevioJwtTokenFormat(settings["ServerAudienceId"], settings["ServerHostUrl"], settings["ServerAudienceSecret"]).Protect(ticket);
            }
        }

        public class Server : IDisposable
        {
            readonly AppDomain _domain;
            public readonly Host Host;

            public Server()
            {
                var dir = Path.GetDirectoryName(new Uri(typeof(Host).Assembly.CodeBase).LocalPath);
                _domain = AppDomain.CreateDomain("p003", null, new AppDomainSetup
                {
                    ApplicationBase = dir,
                    ConfigurationFile = Path.Combine(dir, "WelsaRix.Internal.Api.exe.config")
                });
                Host = (Host)_domain.CreateInstanceAndUnwrap(typeof(Host).Assembly.FullName, typeof(Host).FullName);
                Host.Start();
            }

            public void Dispose()
            {
                Host.Stop();
                AppDomain.Unload(_domain);
            }
        }

        readonly Server _server;
        public StartupAuthTests(Server server) { _server = server; }

        string Send(string method, string path, string body = null, string role = null) => _server.Host.Send(method, path, body, role);

        // Routes behind the dispatch, fax agent and renderer authorizations answer 401 to a caller without a bearer token.
        [Theory]
        [InlineData("/api/dispatch/auth_gateway")]
        [InlineData("/api/renderer/jobq")]
        public void RouteWithoutToken_Is401(string path)
        {
            Assert.StartsWith("401 ", Send("GET", path));
        }

        // A token request that names no client is refused before any user is looked up.
        [Fact]
        public void TokenEndpoint_RefusesARequestWithoutClientCredentials()
        {
            var reply = Send("POST", "/OAuth/Token", "grant_type=client_credentials");

            Assert.StartsWith("400 ", reply);
            Assert.Contains("invalid_client", reply);
        }

        // A RENDERER token gets past the renderer routes' authorization (a malformed status is then refused by
        // the validation filter, before any handler); a token of another role does not.
        [Theory]
        [InlineData("RENDERER", "400 ")]
        [InlineData("FAXAGENT", "401 ")]
        public void RendererRoute_FollowsTheTokensRole(string role, string expected)
        {
            Assert.StartsWith(expected, Send("PUT", "/api/renderer/job_status", "{\"JobId\":\"1\",\"Status\":\"x\"}", role));
        }
    }
}
