/*
 * Locks and unlocks user accounts by ID through MediatR. LockRequest and UnlockRequest each carry
 * an array of user IDs, and their handlers walk that array in order. For each ID a handler changes
 * the lockout end date through the user manager, then loads the user and writes an action-trail
 * entry. Each handler returns true after the last ID. An exception from any step stops the loop,
 * and users earlier in the array stay changed.
 */
using FENNOLIN.Entity.Identity;
using FENNOLIN.Log;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Managers;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainManagement.Manage
{
    public class Locking
    {
        public class LockRequest : IRequest<bool>
        {
            /// <summary>
            /// Must not be null, because the handler enumerates it directly; an empty array changes
            /// nothing and still yields true.
            /// </summary>
            public string[] Id { get; set; }
        }

        public class UnlockRequest : IRequest<bool>
        {
            public string[] Id { get; set; }
        }

        public class LockRequestHandler : IRequestHandler<LockRequest, bool>
        {
            private readonly GartevioAppUserManager _manager;

            public LockRequestHandler(GartevioAppUserManager manager)
            {
                _manager = manager;
            }

            public async Task<bool> Handle(LockRequest request, CancellationToken cancellationToken)
            {
                foreach (var userId in request.Id)
                {
                    // DateTimeOffset.MaxValue pushes the lockout end as far into the future as the
                    // type allows.
                    await _manager.SetLockoutEndDateAsync(userId, System.DateTimeOffset.MaxValue);

                    // The user is loaded after the change so the trail entry records that user's
                    // UserID rather than the raw ID string from the request.
                    var user = await _manager.GetIdentityUser(userId);

                    LoggerManager.LogActionTrailCustom(AppExtensions.DbConnection,
                        (int)BL.HitLogType.Action.Users, user.UserID, string.Empty, string.Empty, string.Empty, "User locked");
                }

                return true;
            }
        }

        public class UnlockRequestHandler : IRequestHandler<UnlockRequest, bool>
        {
            private readonly GartevioAppUserManager _manager;

            public UnlockRequestHandler(GartevioAppUserManager manager)
            {
                _manager = manager;
            }

            public async Task<bool> Handle(UnlockRequest request, CancellationToken cancellationToken)
            {
                foreach (var userId in request.Id)
                {
                    // The failure count is cleared before the lockout is lifted, so the user does
                    // not resume with the failures counted earlier; DateTimeOffset.MinValue then
                    // sets an end date in the past.
                    await _manager.ResetAccessFailedCountAsync(userId);
                    await _manager.SetLockoutEndDateAsync(userId, System.DateTimeOffset.MinValue);

                    var user = await _manager.GetIdentityUser(userId);

                    LoggerManager.LogActionTrailCustom(AppExtensions.DbConnection,
                        (int)BL.HitLogType.Action.Users, user.UserID, string.Empty, string.Empty, string.Empty, "User unlocked");
                }

                return true;
            }
        }
    }
}
