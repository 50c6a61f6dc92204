/*
 * Turns an OWIN authentication ticket into a token by serializing it with the context's own ticket
 * format, and turns a received token back by deserializing it.
 */
using System.Threading.Tasks;
using Microsoft.Owin.Security.Infrastructure;

namespace FENNOLIN.SL.Providers
{
    public class AccessTokenProvider : IAuthenticationTokenProvider
    {
        public void Create(AuthenticationTokenCreateContext context)
        {
            // CreateAsync contains no await, so it runs to completion synchronously and the token
            // is set before this returns.
            CreateAsync(context);
        }

        public async Task CreateAsync(AuthenticationTokenCreateContext context)
        {
            context.SetToken(context.SerializeTicket());
        }

        public void Receive(AuthenticationTokenReceiveContext context)
        {
            ReceiveAsync(context);
        }

        public async Task ReceiveAsync(AuthenticationTokenReceiveContext context)
        {
            context.DeserializeTicket(context.Token);
        }
    }

}
