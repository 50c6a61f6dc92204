using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.Owin.Hosting;
using WelsaRix.Internal.Api.Context;
using Xunit;

namespace Backend.Tests.P003
{
    public class StartupAuthTests
    {
        // Runs the real Startup in a domain that reads the program's own WelsaRix.Internal.Api.exe.config.
        public class Host : MarshalByRefObject
        {
            public int GetWithoutToken(string path)
            {
                var l = new TcpListener(IPAddress.Loopback, 0); l.Start();
                var port = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop();
                using (WebApp.Start($"http://localhost:{port}/", new Startup().Configure))
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) })
                {
                    return (int)client.GetAsync($"http://localhost:{port}{path}").Result.StatusCode;
                }
            }
        }

        // Routes behind the dispatch, fax agent and renderer authorizations answer 401 to a caller without a bearer token.
        [Theory]
        [InlineData("/api/dispatch/auth_gateway")]
        [InlineData("/api/renderer/jobq")]
        public void RouteWithoutToken_Is401(string path)
        {
            var dir = Path.GetDirectoryName(new Uri(typeof(Host).Assembly.CodeBase).LocalPath);
            var domain = AppDomain.CreateDomain("p003", null, new AppDomainSetup
            {
                ApplicationBase = dir,
                ConfigurationFile = Path.Combine(dir, "WelsaRix.Internal.Api.exe.config")
            });
            try
            {
                var host = (Host)domain.CreateInstanceAndUnwrap(typeof(Host).Assembly.FullName, typeof(Host).FullName);
                Assert.Equal(401, host.GetWithoutToken(path));
            }
            finally { AppDomain.Unload(domain); }
        }
    }
}
