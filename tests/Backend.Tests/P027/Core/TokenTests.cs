/*
 * Runs the refresh-token flow over an in-memory user store. The provider issues a token through
 * the user manager, keeps it on the user, and hands the ticket back only for that token. The Users
 * store holds users in a dictionary keyed by id, so the test can read the stored RefreshToken
 * directly. The local Issue and Redeem functions wrap the provider's create and receive calls in
 * fresh OWIN contexts, sharing one identity, one ticket format and one issue time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using FENNOLIN.Entity.Identity;
using FENNOLIN.SL.Managers;
using FENNOLIN.SL.Providers;
using Microsoft.AspNet.Identity;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.DataHandler.Encoder;
using Microsoft.Owin.Security.Infrastructure;
using Xunit;

namespace Backend.Tests.P027
{
    public class TokenTests
    {
        /// <summary>
        /// A minimal store in which email always reads as confirmed and SetEmailConfirmedAsync
        /// changes nothing.
        /// </summary>
        private sealed class Users : IUserEmailStore<UserIdentity, string>, IUserStore<UserIdentity>
        {
            public readonly Dictionary<string, UserIdentity> All = new Dictionary<string, UserIdentity>();
            public Task CreateAsync(UserIdentity user) { All[user.Id] = user; return Task.CompletedTask; }
            public Task UpdateAsync(UserIdentity user) { All[user.Id] = user; return Task.CompletedTask; }
            public Task DeleteAsync(UserIdentity user) { All.Remove(user.Id); return Task.CompletedTask; }
            /// <summary>
            /// A null id is looked up as the empty string, because Dictionary refuses null keys. An
            /// unknown id yields null.
            /// </summary>
            public Task<UserIdentity> FindByIdAsync(string id) => Task.FromResult(All.TryGetValue(id ?? "", out var u) ? u : null);
            public Task<UserIdentity> FindByNameAsync(string name) => Task.FromResult(All.Values.FirstOrDefault(u => u.UserName == name));
            public Task<string> GetEmailAsync(UserIdentity user) => Task.FromResult(user.Email);
            public Task<bool> GetEmailConfirmedAsync(UserIdentity user) => Task.FromResult(true);
            public Task SetEmailConfirmedAsync(UserIdentity user, bool confirmed) => Task.CompletedTask;
            public Task<UserIdentity> FindByEmailAsync(string email) => Task.FromResult(All.Values.FirstOrDefault(u => u.Email == email));
            public void Dispose() { }
        }

        // Refresh tokens: issuing one keeps it (and the ticket) on the user; the ticket comes back
        // for that token only, and a later refresh replaces it.
        [Fact]
        public async Task RefreshTokenIsKeptAndOnlyItGivesTheTicketBack()
        {
            var users = new Users();
            var user = new UserIdentity { Id = "42", UserName = "ann", Email = "ann@example.test" };
            user.Roles.Add(new UserRole { UserId = "42", RoleId = "1" });
            await users.CreateAsync(user);
            var provider = new RefreshTokenProvider(new GartevioAppUserManager(users, null, null, null, null));
            var format = new GartevioJwtTokenFormat("aud", "http://localhost", TextEncodings.Base64Url.Encode(new byte[32]));
            // The ClientId claim matches the user's id and the as:client_id that Redeem sets.
            var identity = new ClaimsIdentity(new[] { new Claim("ClientId", "42"), new Claim("CustomGrantType", "password"), new Claim("AuthType", "Bearer") }, "Bearer");
            var now = DateTimeOffset.UtcNow;

            // Each call issues a token from the same identity and times; the provider writes that
            // token into the create context.
            async Task<string> Issue()
            {
                var create = new AuthenticationTokenCreateContext(new OwinContext(), format,
                    new AuthenticationTicket(identity, new AuthenticationProperties { IssuedUtc = now, ExpiresUtc = now.AddHours(1) }));
                await provider.CreateAsync(create);
                return create.Token;
            }
            async Task<AuthenticationTicket> Redeem(string token)
            {
                var owin = new OwinContext();
                // The receiving side is told the client id, and Redeem always claims client 42.
                owin.Set("as:client_id", "42");
                var receive = new AuthenticationTokenReceiveContext(owin, format, token);
                await provider.ReceiveAsync(receive);
                return receive.Ticket;
            }

            var first = await Issue();
            Assert.Equal(first, users.All["42"].RefreshToken);
            var ticket = await Redeem(first);
            Assert.Equal("42", ticket.Identity.Claims.First(c => c.Type == "ClientId").Value);
            // The ticket given at issue expired after one hour, yet the ticket that comes back
            // lasts beyond two days, so its lifetime is the provider's own.
            Assert.True(ticket.Properties.ExpiresUtc > now.AddDays(2));
            // A token other than the stored one yields no ticket.
            Assert.Null(await Redeem("not-the-token"));

            var second = await Issue();
            // Issuing again overwrites the stored token, so the first token no longer redeems
            // while the second does.
            Assert.Null(await Redeem(first));
            Assert.NotNull(await Redeem(second));
        }
    }
}
