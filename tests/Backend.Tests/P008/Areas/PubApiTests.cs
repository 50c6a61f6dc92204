using System.Net;
using System.Net.Http;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Web.Http;
using ObdaTra.Areas.API.Authorizations;
using Xunit;

namespace Backend.Tests.P008
{
    // The public API's guard as Web API runs it: a call without a signed-in token is refused with
    // 401 and the API's reason, as is one whose token carries none of the action's roles.
    public class PubApiTests
    {
        public class AdminOnlyController : ApiController
        {
            [HttpGet, PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
            public IHttpActionResult Get() => Ok("done");
        }

        // Sets the request's principal as the bearer-token check would; null leaves the call anonymous.
        class Token : DelegatingHandler
        {
            readonly IPrincipal _user;
            public Token(IPrincipal user) { _user = user; }
            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
            {
                request.GetRequestContext().Principal = _user ?? new GenericPrincipal(new GenericIdentity(""), new string[0]);
                return base.SendAsync(request, cancellationToken);
            }
        }

        [Theory]
        [InlineData(null, HttpStatusCode.Unauthorized)]
        [InlineData("STANDARD USER", HttpStatusCode.Unauthorized)]
        [InlineData("DOMAIN ADMIN", HttpStatusCode.OK)]
        public async Task CallIsRefusedWithoutATokenOfTheActionsRoles(string role, HttpStatusCode expected)
        {
            var config = new HttpConfiguration();
            config.Routes.MapHttpRoute("api", "api/{controller}");
            config.MessageHandlers.Add(new Token(role == null ? null : new GenericPrincipal(new GenericIdentity("jane"), new[] { role })));
            using (var server = new HttpServer(config))
            using (var client = new HttpClient(server))
            {
                var response = await client.GetAsync("http://localhost/api/adminonly");

                Assert.Equal(expected, response.StatusCode);
                if (expected == HttpStatusCode.Unauthorized)
                    Assert.Equal("Unauthorized user to access this API.", response.ReasonPhrase);
            }
        }
    }
}
