/*
 * Issues and redeems refresh tokens that are stored on the user record. CreateAsync gives a GUID
 * to the client and keeps the serialized ticket in user.Token. ReceiveAsync finds the user by the
 * OWIN value "as:client_id" and restores that ticket only when the presented token equals the
 * stored RefreshToken. If it does not match, no ticket is set.
 */
using System;
using System.Threading.Tasks;
using FENNOLIN.SL.Managers;
using Microsoft.Owin.Security.Infrastructure;

namespace FENNOLIN.SL.Providers
{
    public class RefreshTokenProvider : IAuthenticationTokenProvider
    {
        private readonly GartevioAppUserManager _manager;

        public RefreshTokenProvider(GartevioAppUserManager manager)
        {
            _manager = manager;
        }

        public async Task CreateAsync(AuthenticationTokenCreateContext context)
        {
            var refreshTokenLifeTime = context.Ticket.Identity.Get("CustomGrantType");

            // Refresh tokens are issued only when a CustomGrantType claim exists and its value is
            // not "resource".
            if (refreshTokenLifeTime != null &&
                refreshTokenLifeTime.Value != "resource")
            {
                var userNameClaim = context.Ticket.Identity.Get("ClientId");

                if (userNameClaim != null && !string.IsNullOrEmpty(userNameClaim.Value))
                {
                    var user = await _manager.FindByIdAsync(userNameClaim.Value);

                    if (user != null)
                    {
                        user.RefreshToken = Guid.NewGuid()
                            .ToString();
                        // Expiry is extended by two days before SerializeTicket so the stored
                        // ticket carries the longer lifetime; ExpiresUtc must already be set.
                        context.Ticket.Properties.ExpiresUtc = context.Ticket.Properties.ExpiresUtc.Value.AddDays(2);
                        context.SetToken(user.RefreshToken);
                        user.Token = context.SerializeTicket();
                        await _manager.UpdateAsync(user);
                    }
                }
            }
        }

        public async Task ReceiveAsync(AuthenticationTokenReceiveContext context)
        {
            // The header is added before the lookup, so it is present whether or not the token
            // matches.
            context.OwinContext.Response.Headers.Add("Access-Control-Allow-Origin", new[] { "*" });

            string clientId = context.OwinContext.Get<string>("as:client_id");
            var user = await _manager.FindByIdAsync(clientId);
            if (user != null && user.RefreshToken.Equals(context.Token))
            {
                context.DeserializeTicket(user.Token);
            }
        }

        public void Create(AuthenticationTokenCreateContext context)
        {
            CreateAsync(context);
        }

        public void Receive(AuthenticationTokenReceiveContext context)
        {
            ReceiveAsync(context);
        }
    }
}
